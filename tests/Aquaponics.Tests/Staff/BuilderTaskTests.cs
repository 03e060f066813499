using Aquaponics.Clock;
using Aquaponics.ConstructionSystem;
using Aquaponics.InteractableGrowbed;
using Hydroponic.EmployeeSystem;
using Mirror;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class BuilderTaskTests : StaffFixture
    {
        /// <summary>
        /// Job 37: a builder hired before the new game's kit arrives on the loading dock (half a
        /// second after the host starts) is handed the kit as it spawns and builds it part by part.
        /// </summary>
        [Fact]
        public void HiredBuilderBuildsTheDeliveredKit()
        {
            // Seeded as the host's --seed does: the stroll the builder starts with is random.
            Random.InitState(1);
            boot();
            run("click newGameButton");
            OnlineEmployee sari = null;
            for (int frame = 0; frame < 30 && Object.FindObjectOfType<ConstructionItem>() == null; frame++)
            {
                if (ClockManager.getInstance().isPaused())
                {
                    Aquaponics.Player.HFSPlayerManagerExtensions.toHFS(Quantum.Seed.Facades.Seed.Player).setStoreOpen(true);
                    ClockManager.getInstance().resume();
                }
                if (sari == null && NetworkServer.active && manager != null)
                {
                    sari = hire(2, EEmployeeWorkType.Builder);
                }
                run("wait 0.03");
            }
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
