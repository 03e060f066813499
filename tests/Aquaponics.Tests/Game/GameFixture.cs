using Aquaponics.Tests.SeedModules;
using Xunit;

namespace Aquaponics.Tests.Game
{
    /// <summary>
    /// The program as the host starts it: the first scene, the splash, the main menu, then typed
    /// commands, with a data folder of the test's own.
    /// </summary>
    public abstract class GameFixture : SeedEngineFixture
    {
        protected Host.Player player;

        /// <summary>Boots to the main menu.</summary>
        protected void boot()
        {
            player = new Host.Player();
            player.start();
            run("wait 2.5");
        }

        /// <summary>Boots and starts a new game: the gameplay scene with the local player.</summary>
        protected void startNewGame()
        {
            boot();
            run("click newGameButton");
            run("wait 1");
        }

        /// <summary>
        /// Opens the store as the story has it: claim the first objective (open-store opens), click the store
        /// door, confirm, claim open-store (buyers start coming). The day's clock runs from then on.
        /// </summary>
        protected void openStore()
        {
            run("action UI/ToggleTablet");
            run("click claim_btn");
            run("wait 1");
            run("click yes_btn");
            run("action UI/ToggleTablet");
            run("goto StoreDoorClosed");
            run("action Player/Interact");
            run("wait 0.3");
            run("click yes_btn");
            run("wait 0.3");
            run("action UI/ToggleTablet");
            run("click claim_btn");
            run("wait 0.3");
            run("click yes_btn");
            run("action UI/ToggleTablet");
            run("wait 0.3");
        }

        /// <summary>Runs a typed command; it must be understood and done.</summary>
        protected void run(string _line)
        {
            Assert.True(player.execute(_line), _line);
        }
    }
}
