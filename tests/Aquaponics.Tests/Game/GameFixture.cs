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

        /// <summary>Opens the store at its door: the day's clock runs from then on.</summary>
        protected void openStore()
        {
            run("plot OpenStore");
            run("plot BuyerStartComing");
            run("goto StoreDoorClosed");
            run("action Player/Interact");
            run("wait 0.3");
            run("click yes_btn");
            run("wait 0.3");
        }

        /// <summary>Runs a typed command; it must be understood and done.</summary>
        protected void run(string _line)
        {
            Assert.True(player.execute(_line), _line);
        }
    }
}
