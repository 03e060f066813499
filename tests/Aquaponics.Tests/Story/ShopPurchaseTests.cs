using System.Linq;
using Aquaponics.Box.Data;
using Aquaponics.ConstructionSystem;
using Aquaponics.Player;
using Aquaponics.Rack;
using Aquaponics.Rack.Data;
using Nutrient;
using UnityEngine;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.Story
{
    /// <summary>The tablet's shops buy when the money suffices: the price is taken and the goods are delivered.</summary>
    public class ShopPurchaseTests : StoryFixture
    {
        private static int money => SeedFacade.Player.toHFS().getMoney();

        /// <summary>Three boxes of romaine lettuce (5 a box): 15 taken, three more seed boxes of it at the delivery spot.</summary>
        [Fact]
        public void TheSeedShopDeliversSeedBoxesAndTakesTheirPrice()
        {
            startStory();
            int before = money;
            int boxes = seedBoxes(1);

            run("action UI/ToggleTablet");
            run("click buySeedButton/tab_btn");
            run("type inputNumber_text 3");
            run("click buyButton");
            run("wait 0.5");

            Assert.Equal(before - 15, money);
            Assert.Equal(boxes + 3, seedBoxes(1));
        }

        /// <summary>Thirty boxes of romaine lettuce (150) with 100 owned: refused, nothing taken.</summary>
        [Fact]
        public void TheSeedShopRefusesWhenPriceTimesQuantityExceedsTheBalance()
        {
            startStory();
            SeedFacade.Player.toHFS().updateMoney(-400);

            run("action UI/ToggleTablet");
            run("click buySeedButton/tab_btn");
            run("type inputNumber_text 30");
            run("click buyButton");

            Assert.True(shownText("Buy Seed Failed"));
            Assert.True(shownText("Your balance is not enough."));
            Assert.Equal(100, money);
        }

        /// <summary>
        /// A small growbed kit (100): taken, and a kit delivered to the loading dock. A second one while the first
        /// stands unbuilt there: refused, nothing taken or delivered.
        /// </summary>
        [Fact]
        public void TheGrowbedShopDeliversAKitToTheLoadingDockAndRefusesASecondWhileItIsUnbuilt()
        {
            startStory();
            int before = money;

            run("action UI/ToggleTablet");
            run("click buyGrowbedButton/tab_btn");
            run("click buyButton");
            run("wait 0.5");

            Assert.Equal(before - 100, money);
            Assert.Equal(Host.Scenes.LOADING_DOCK, Object.FindObjectOfType<ConstructionItem>().transform.position);
            Assert.Equal(1, ConstructionItemTransient.count());

            run("click yes_btn");
            run("click buyButton");
            run("wait 0.5");
            Assert.True(shownText("Please complete your unfinished growbed first"));
            Assert.Equal(before - 100, money);
            Assert.Single(Object.FindObjectsOfType<ConstructionItem>());
        }

        /// <summary>A plant shelf (100): taken, and a shelf on the rack dock.</summary>
        [Fact]
        public void TheRackShopPutsAShelfOnTheRackDockAndTakesItsPrice()
        {
            startStory();
            int before = money;
            int racks = RackTransient.count();

            run("action UI/ToggleTablet");
            run("click buyRackButton/tab_btn");
            run("click buyButton");
            run("wait 0.5");

            Assert.Equal(before - 100, money);
            Assert.Equal(racks + 1, RackTransient.count());
            Assert.True(Object.FindObjectOfType<RackManager>().isRackDockHasRackObject());
        }

        /// <summary>The rack shop's third row, the container box (50): bought as that box, at the container box spot.</summary>
        [Fact]
        public void TheRackShopSellsTheContainerBoxAsABox()
        {
            startStory();
            int before = money;
            int racks = RackTransient.count();

            run("action UI/ToggleTablet");
            run("click buyRackButton/tab_btn");
            run("click buyButton#3");
            run("wait 0.5");

            Assert.Equal(before - 50, money);
            Assert.Equal(racks, RackTransient.count());
            BoxTransient container = BoxTransient.getInstances().Values.Cast<BoxTransient>().Single(b => b.getBoxType() == EBoxType.Container);
            Assert.Equal(GameObject.Find("ContainerBoxDeployPoint_1").transform.position, container.getPosition());
        }

        /// <summary>Two basic nutrients (20 each): 40 taken, two more nutrients at their delivery spot.</summary>
        [Fact]
        public void TheNutrientShopDeliversNutrientsAndTakesTheirPrice()
        {
            startStory();
            int before = money;
            int nutrients = NutrientTransient.count();

            run("action UI/ToggleTablet");
            run("click buyNutrientButton/tab_btn");
            run("type inputNumber_text 2");
            run("click buyButton");
            run("wait 0.5");

            Assert.Equal(before - 40, money);
            Assert.Equal(nutrients + 2, NutrientTransient.count());
        }

        /// <summary>The seed boxes holding the commodity.</summary>
        private static int seedBoxes(int _commodityId)
        {
            return BoxTransient.getInstances().Values.Cast<BoxTransient>()
                .Count(b => b.getBoxType() == EBoxType.Seed && b.getCommodityId() == _commodityId);
        }
    }
}
