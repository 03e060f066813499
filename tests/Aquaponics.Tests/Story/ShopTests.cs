using System.Collections.Generic;
using System.Reflection;
using Aquaponics.Commodity;
using Aquaponics.Player;
using Aquaponics.Tablet;
using Host;
using UnityEngine;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.Story
{
    public class ShopTests : StoryFixture
    {
        /// <summary>
        /// The seed shop checks price x quantity against the balance and refuses without taking money. (A purchase
        /// that suffices goes on to the growing area's PlayerGrowbedMediator, which delivers the boxes and takes
        /// the money: ShopPurchaseTests.)
        /// </summary>
        [Fact]
        public void TheSeedShopRefusesWhenPriceTimesQuantityExceedsTheBalance()
        {
            startStory();
            BuySeedPanel shop = Object.FindObjectsOfType<BuySeedPanel>(true)[0];
            DatabaseCommodity commodities = (DatabaseCommodity)typeof(BuySeedPanel)
                .GetField("databaseCommodity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop);
            CommodityPersistent bokChoy = ScriptableObject.CreateInstance<CommodityPersistent>();
            SceneKit.Set(bokChoy, "id", 1);
            SceneKit.Set(bokChoy, "key", "bok-choy");
            SceneKit.Set(bokChoy, "basePrice", 40);
            SceneKit.Set(bokChoy, "commodityType", ECommodityType.Plant);
            SceneKit.Set(commodities, "scriptableObjectData", new List<CommodityPersistent> { bokChoy });
            SeedFacade.Player.toHFS().updateMoney(-400);

            run("action UI/ToggleTablet");
            run("click buySeedButton/tab_btn");
            run("type inputNumber_text 3");
            run("click buyButton");

            Assert.True(shownText("Buy Seed Failed"));
            Assert.True(shownText("Your balance is not enough."));
            Assert.Equal(100, SeedFacade.Player.toHFS().getMoney());
        }
    }
}
