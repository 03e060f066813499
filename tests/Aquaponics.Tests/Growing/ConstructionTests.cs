using Aquaponics.ConstructionSystem;
using Aquaponics.InteractableGrowbed;
using Aquaponics.Tests.Game;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class ConstructionTests : GameFixture
    {
        /// <summary>Job 20: the bought kit on the loading dock, each part carried to its silhouette, then the growbed.</summary>
        [Fact]
        public void TheBoughtKitIsBuiltPartByPartIntoAGrowbed()
        {
            startNewGame();
            buy(_kit: true);
            ConstructionItem kit = Object.FindObjectOfType<ConstructionItem>();
            Assert.NotNull(kit);
            string[] parts = { "Frame", "Bed", "Tank" };
            for (int i = 0; i < parts.Length; i++)
            {
                Assert.False(kit.getData().isPartAttached(i + 1));
                run("goto ClonePart(Clone)");
                run("aim ClonePart(Clone)");
                run("action Item/PickupItem");
                run("aim GrowbedKit1(Clone)/Part" + parts[i] + "(Clone)");
                run("action Item/PickupItem");
            }
            Assert.False(kit);
            InteractableGrowbedItem growbed = Object.FindObjectOfType<InteractableGrowbedItem>();
            Assert.Equal(1, growbed.getIdGrowbed());
            Assert.Equal(Host.Scenes.LOADING_DOCK, growbed.transform.position);
        }
    }
}
