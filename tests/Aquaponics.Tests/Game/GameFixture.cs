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

        /// <summary>
        /// Buys from the tablet's shops as the player does: a small growbed kit (100, to the loading dock),
        /// romaine seed boxes (5 a box), tilapia fry boxes (10 a box) and basic nutrients (20 each), to
        /// their delivery spots. A new game has none of them.
        /// </summary>
        protected void buy(bool _kit = false, int _seedBoxes = 0, int _fryBoxes = 0, int _nutrients = 0)
        {
            run("action UI/ToggleTablet");
            if (_kit)
            {
                run("click buyGrowbedButton/tab_btn");
                clickBuy();
            }
            foreach ((string shop, int amount) in new[] { ("buySeedButton", _seedBoxes), ("buyFishButton", _fryBoxes), ("buyNutrientButton", _nutrients) })
            {
                if (amount > 0)
                {
                    run("click " + shop + "/tab_btn");
                    run("type inputNumber_text " + amount);
                    clickBuy();
                }
            }
            run("action UI/ToggleTablet");
        }

        /// <summary>Builds the bought kit on the loading dock: each part carried to its silhouette.</summary>
        protected void buildKit()
        {
            foreach (string part in new[] { "Frame", "Bed", "Tank" })
            {
                run("goto ClonePart(Clone)");
                run("aim ClonePart(Clone)");
                run("action Item/PickupItem");
                run("aim GrowbedKit1(Clone)/Part" + part + "(Clone)");
                run("action Item/PickupItem");
            }
        }

        /// <summary>Holds the growbed to pick it up, drops it at the free spot (3, 0, 3).</summary>
        protected void moveGrowbed()
        {
            run("goto Growbed(Clone)");
            run("aim Growbed(Clone)/GrowbedModel(Clone)");
            run("action Player/Interact 2.2");
            run("goto GrowbedSpot");
            run("aim GrowbedSpot");
            run("action Item/PickupItem");
            run("wait 0.5");
        }

        /// <summary>Buys in the open shop tab and closes its "Buy Item Success".</summary>
        private void clickBuy()
        {
            run("click buyButton");
            run("wait 0.5");
            run("click yes_btn");
        }

        /// <summary>Runs a typed command; it must be understood and done.</summary>
        protected void run(string _line)
        {
            Assert.True(player.execute(_line), _line);
        }
    }
}
