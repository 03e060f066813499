/*
 * Checks that adding PlayerStateManager's OpenTablet state switches from play to pointer use. It
 * frees and shows the cursor, hides the ReticleView and disables the player Move input action.
 * Removing the state restores all three.
 */
using Aquaponics.Player;
using Aquaponics.Reticle;
using Aquaponics.Tests.SeedModules;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxModules
{
    public class CursorSwitchTests : SeedEngineFixture
    {
        [Fact]
        public void OpeningTheTabletShowsTheCursorAndHidesTheReticleUntilItCloses()
        {
            GameObject reticleObject = new GameObject("Reticle");
            reticleObject.AddComponent<Canvas>();
            ReticleView reticle = reticleObject.AddComponent<ReticleView>();
            // One engine step lets the new ReticleView start before the player states are
            // initialised.
            EngineLoop.Step();
            PlayerStateManager states = PlayerStateManager.getInstance();
            states.initState();
            Assert.True(reticle.isShown());

            states.addActiveState(EPlayerState.OpenTablet);

            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.False(reticle.isShown());
            Assert.False(InputManager.Player.Move.enabled);

            // Removing the state brings back the locked, hidden cursor, the reticle and movement.
            states.removeActiveState(EPlayerState.OpenTablet);

            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.True(reticle.isShown());
            Assert.True(InputManager.Player.Move.enabled);
        }
    }
}
