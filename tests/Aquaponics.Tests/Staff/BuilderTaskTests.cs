using Aquaponics.ConstructionSystem;
using Aquaponics.InteractableGrowbed;
using Hydroponic.EmployeeSystem;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class BuilderTaskTests : StaffFixture
    {
        /// <summary>
        /// A hired builder is handed the kit the player then buys from the tablet as it arrives on
        /// the loading dock, and builds it part by part.
        /// </summary>
        [Fact]
        public void HiredBuilderBuildsTheBoughtKit()
        {
            // Seeded as the host's --seed does: the stroll the builder starts with is random.
            Random.InitState(1);
            startNewGame();
            OnlineEmployee sari = hire(2);
            buy(_kit: true);
            ConstructionItem kit = Object.FindObjectOfType<ConstructionItem>();
            Assert.NotNull(kit);
            // The builder walks to the dock and attaches a part a second until the growbed stands.
            waitFor(sari, EEmployeeAction.BuildGrowbed, 5f);
            Assert.True(Vector3.Distance(Host.Scenes.LOADING_DOCK, sari.transform.position) < 0.1f);
            waitFor(sari, EEmployeeAction.Rest, 6f);
            Assert.False(kit);
            InteractableGrowbedItem growbed = Object.FindObjectOfType<InteractableGrowbedItem>();
            Assert.Equal(1, growbed.getIdGrowbed());
            Assert.Equal(Host.Scenes.LOADING_DOCK, growbed.transform.position);
        }
    }
}
