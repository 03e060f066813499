/*
 * Tests views shared across the game, starting from a new game. Carrying a box shows the global
 * legend with its drop hint. A player moved 25 units below the start is respawned there while the
 * screen fader goes dark and clears again. The blinking recording mark changes its alpha every
 * half second.
 */
using Aquaponics.Tests.Game;
using Quantum.Seed.Modules.BlinkingCanvas;
using Quantum.Seed.Modules.ScreenFaders;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class SharedViewTests : SandboxFixture
    {
        [Fact]
        public void ACarriedBoxShowsItsLegend()
        {
            startNewGame();
            run("goto InitBoxPoint1");
            run("action Player/Interact");
            run("wait 1");
            // ?.enabled yields a nullable bool, so a missing Canvas also fails the assertion.
            Assert.True(GameObject.Find("GlobalLegend").GetComponent<Canvas>()?.enabled);
            Assert.Contains("Drop the Box", text("legend_txt"));
        }

        [Fact]
        public void AFallenPlayerIsRespawnedBehindTheScreenFader()
        {
            startNewGame();
            Transform body = Mirror.NetworkClient.localPlayer.transform;
            Vector3 start = body.position;
            CanvasGroup black = Object.FindObjectOfType<ScreenFader>().transform.Find("faderCanvasGroup").GetComponent<CanvasGroup>();
            // Putting the body 25 units below its start is the fall that triggers the respawn.
            body.position = start + Vector3.down * 25f;
            run("wait 0.5");
            Assert.True(ScreenFader.IsFading);
            Assert.True(black.gameObject.activeSelf);
            // Half a second in, the fade is part way, with alpha between 0.3 and 0.7.
            Assert.InRange(black.alpha, 0.3f, 0.7f);

            run("wait 1.5");
            // By two seconds the body is back at the start; after 3.5 seconds the fader has
            // finished, is transparent and is hidden.
            Assert.Equal(start, body.position);
            run("wait 1.5");
            Assert.False(ScreenFader.IsFading);
            Assert.Equal(0f, black.alpha);
            Assert.False(black.gameObject.activeSelf);
        }

        [Fact]
        public void TheRecordingMarkBlinksEveryHalfSecond()
        {
            bootSandbox();
            CanvasGroup group = Object.FindObjectOfType<BlinkingCanvas>().GetComponent<CanvasGroup>();
            float before = group.alpha;
            run("wait 0.5");
            // The alpha differs after 0.5 s and is back to its first value after another 0.5 s.
            Assert.NotEqual(before, group.alpha);
            run("wait 0.5");
            Assert.Equal(before, group.alpha);
        }
    }
}
