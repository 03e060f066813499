/*
 * Buys the growbed kit and builds it with the fixture's buildKit, then checks that the kit is gone
 * and that growbed 1 stands exactly on the loading dock.
 */
using Aquaponics.ConstructionSystem;
using Aquaponics.InteractableGrowbed;
using Aquaponics.Tests.Game;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class ConstructionTests : GameFixture
    {
        /// <summary>The bought kit on the loading dock, each part carried to its silhouette, then the growbed.</summary>
        [Fact]
        public void TheBoughtKitIsBuiltPartByPartIntoAGrowbed()
        {
            startNewGame();
            buy(_kit: true);
            ConstructionItem kit = Object.FindObjectOfType<ConstructionItem>();
            // Part 1 must still be loose before building, so the build is what attaches it.
            Assert.False(kit.getData().isPartAttached(1));
            buildKit();
            // Unity's bool conversion is false once the kit object is destroyed.
            Assert.False(kit);
            InteractableGrowbedItem growbed = Object.FindObjectOfType<InteractableGrowbedItem>();
            Assert.Equal(1, growbed.getIdGrowbed());
            Assert.Equal(Host.Scenes.LOADING_DOCK, growbed.transform.position);
        }
    }
}
