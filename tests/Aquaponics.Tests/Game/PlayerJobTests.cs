/*
 * Drives the first-person controls of a new game through typed commands: focusing and clicking an
 * interactable, pausing and resuming, walking and turning, switching cameras, and picking up and
 * dropping the crate. Each test starts its own game, sends command strings through run, and then
 * checks scene objects found by name, components on the local player and the state of the input
 * map. The nested Sign listener counts its clicks, so the first test can tell that Interact
 * reached it.
 */
using Aquaponics.FirstPersonSandbox;
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Mirror;
using Quantum.Seed.Modules.FSandbox;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Game
{
    public class PlayerJobTests : GameFixture
    {
        /// <summary>
        /// A listener whose only state is its click count. Its focus callbacks do nothing, and its
        /// focused message is the text the test expects in interaction_txt.
        /// </summary>
        private sealed class Sign : IInteractableObjectListener
        {
            public int clicks;

            public void onFocus(float _distance)
            {
            }

            public void onLostFocus()
            {
            }

            public void onClick(EInteractionType _interactionType)
            {
                clicks++;
            }

            public string getFocusedMessage()
            {
                return "Read the sign";
            }
        }

        [Fact]
        public void AimingAtAnObjectFocusesItAndInteractClicksIt()
        {
            startNewGame();
            GameObject signObject = new GameObject("Sign");
            signObject.tag = InteractablePriority.PRIORITY_1;
            signObject.transform.position = new Vector3(-2f, 1f, 0f);
            signObject.AddComponent<BoxCollider>();
            Sign sign = new Sign();
            signObject.AddComponent<InteractableObject>().setInteractableObjectListener(sign);
            run("goto Sign");
            // The short wait lets the focus reach the HUD text before the text is read.
            run("wait 0.2");
            Assert.Equal("Read the sign", GameObject.Find("interaction_txt").GetComponent<TMPro.TMP_Text>().text);
            // Interact must reach the listener exactly once, so the count goes from 0 to 1.
            run("action Player/Interact");
            Assert.Equal(1, sign.clicks);
            run("action UI/TogglePauseMenu");
            // GameObject.Find returns only active objects, so the null result means the
            // interaction text is hidden while the pause menu is open.
            Assert.Null(GameObject.Find("interaction_txt"));
        }

        [Fact]
        public void ANewGameLocksTheCursorPauseStopsThePlayerAndResumeGivesItBack()
        {
            startNewGame();
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.True(Object.FindObjectOfType<Aquaponics.Reticle.ReticleView>().isShown());
            run("action UI/TogglePauseMenu");
            // While paused, the Player/Move action is disabled; clicking resume must enable it
            // again.
            Assert.False(InputManager.Player.Move.enabled);
            run("click resume_btn");
            Assert.True(InputManager.Player.Move.enabled);
        }

        [Fact]
        public void MoveWalksThePlayerAndLookTurnsIt()
        {
            startNewGame();
            Transform body = NetworkClient.localPlayer.transform;
            // The move is held at 0,1 for one second, and the body must end within 0.1 of (0, 0,
            // -1).
            run("action Player/Move 0,1 1");
            Assert.InRange(Vector3.Distance(new Vector3(0f, 0f, -1f), body.position), 0f, 0.1f);
            // Look at 3,0 for one second must leave the yaw between 85 and 95 degrees.
            run("action Player/Look 3,0 1");
            Assert.InRange(body.eulerAngles.y, 85f, 95f);
        }

        [Fact]
        public void CameraTogglesSwitchTheFlyCameraAndCycleTheCctv()
        {
            startNewGame();
            run("action Camera/ToggleFlyCamera");
            // Assert.True on a GameObject uses Unity's bool conversion, which is false when the
            // object was not found.
            Assert.True(GameObject.Find("flyCamera"));
            run("action Camera/ToggleCCTVCamera");
            Assert.True(GameObject.Find("CCTVCamera0").GetComponent<Cinemachine.CinemachineVirtualCamera>().enabled);
        }

        /// <summary>
        /// Reads the local player's SandboxItemInteraction fresh on each call, so every check sees
        /// what is held after the last command.
        /// </summary>
        private SandboxItemInteraction hands()
        {
            return NetworkClient.localPlayer.GetComponent<SandboxItemInteraction>();
        }

        [Fact]
        public void TheCrateIsPickedUpThenDroppedOnTheGround()
        {
            startNewGame();
            run("goto Crate");
            run("action Item/PickupItem");
            ISandboxItem crate = GameObject.Find("Crate").GetComponent<ISandboxItem>();
            // After the pickup, the held item must be the scene's Crate instance itself, not a
            // copy.
            Assert.Same(crate, hands().getHeldItem());
            Assert.True(crate.isPickedUp());
            Assert.NotNull(GameObject.Find("Crate(Clone)"));

            // Aiming at StartPosition and pressing PickupItem again drops the crate there.
            run("aim StartPosition");
            run("action Item/PickupItem");
            Assert.Null(hands().getHeldItem());
            Assert.False(crate.isPickedUp());
            Vector3 dropped = GameObject.Find("Crate").transform.position;
            // The crate must lie within 1 unit of StartPosition; the position string is the
            // failure message, so a wrong landing spot shows up in the output.
            Assert.True(Vector3.Distance(dropped, GameObject.Find("StartPosition").transform.position) < 1f, dropped.ToString());
        }
    }
}
