using Aquaponics.Tests.Game;
using Quantum.Seed.Modules.BlinkingCanvas;
using Quantum.UI.Confirmation;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class SharedViewTests : SandboxFixture
    {
        [Fact]
        public void TheMenuAsksBeforeQuittingAndCancelKeepsTheGame()
        {
            boot();
            run("click quitGameButton");
            GlobalConfirmationView dialog = GlobalConfirmationView.getInstance();
            Assert.True(dialog.isShown());
            Assert.Equal("QUIT GAME", text("title_txt"));
            Assert.False(string.IsNullOrEmpty(text("message_txt")));

            run("action UI/Cancel");
            Assert.False(dialog.isShown());
            Assert.False(Application.isQuitting);

            run("click quitGameButton");
            run("click no_btn");
            Assert.False(dialog.isShown());
            Assert.False(Application.isQuitting);
        }

        [Fact]
        public void TheRecordingMarkBlinksEveryHalfSecond()
        {
            bootSandbox();
            CanvasGroup group = Object.FindObjectOfType<BlinkingCanvas>().GetComponent<CanvasGroup>();
            float before = group.alpha;
            run("wait 0.5");
            Assert.NotEqual(before, group.alpha);
            run("wait 0.5");
            Assert.Equal(before, group.alpha);
        }
    }
}
