using System.Linq;
using Aquaponics.Box;
using Aquaponics.Commodity;
using Aquaponics.PlayerGrowbed;
using Mirror;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class BoxTests : GrowingFixture
    {
        /// <summary>A bought seed box taken into the hands with its info view, then put down where aimed.</summary>
        [Fact]
        public void ABoxIsTakenWithItsInfoAndPutDown()
        {
            startNewGame();
            buy(_seedBoxes: 1);
            BoxObject box = Object.FindObjectsOfType<BoxObject>().Single(b => b.name == "SeedBox(Clone)");
            Assert.Equal(8, box.getCommodityCount());
            take("SeedBox(Clone)");
            Assert.Equal(NetworkClient.localPlayer, box.getOwner());
            Assert.Equal(box.gameObject, NetworkClient.localPlayer.GetComponentInChildren<Aquaponics.Character.CharacterObject>().getCarryingEquipment());
            Assert.Equal("Romaine Lettuce (8/8)", text("BoxInfo(Clone)"));

            putDownAt("GrowbedSpot");
            Assert.Null(box.getOwner());
            Assert.True(Vector3.Distance(new Vector3(3f, 0f, 3f), box.getTransient().getPosition()) < 0.1f);
            Assert.Equal("", text("BoxInfo(Clone)"));
        }

        /// <summary>Saved boxes come back where they were put, with their contents, when the game is loaded.</summary>
        [Fact]
        public void SavedBoxesAreLoadedBack()
        {
            startNewGame();
            buy(_seedBoxes: 1, _fryBoxes: 1);
            take("SeedBox(Clone)");
            putDownAt("GrowbedSpot");
            run("action UI/TogglePauseMenu");
            run("click savegame_btn");
            run("click yes_btn");
            run("click mainmenu_btn");
            run("click yes_btn");
            run("wait 2.5");
            run("click loadGameButton");
            run("wait 2");
            BoxObject box = Object.FindObjectsOfType<BoxObject>().Single(b => b.name == "SeedBox(Clone)");
            Assert.True(Vector3.Distance(new Vector3(3f, 0f, 3f), box.transform.position) < 0.1f);
            Assert.Equal(8, box.getCommodityCount());
            Assert.Single(Object.FindObjectsOfType<BoxObject>(), b => b.name == "FryBox(Clone)");
        }

        /// <summary>Demo: romaine lettuce and spinach open, the other lettuces and pangasius locked; growbed 1 open, 2 locked.</summary>
        [Fact]
        public void TheDemoLocksCommoditiesAndTheLargeGrowbed()
        {
            startNewGame();
            CommodityManager commodities = CommodityManager.getInstance();
            // Ids in DatabaseCommodity order: romaine 1, spinach 2, butterhead 3, iceberg 4, oak leaf 5, bok choy 6,
            // arugula 7, tilapia 8, pangasius 9.
            Assert.False(commodities.isLocked(1));
            Assert.False(commodities.isLocked(2));
            Assert.True(commodities.isLocked(3));
            Assert.True(commodities.isLocked(4));
            Assert.True(commodities.isLocked(5));
            Assert.False(commodities.isLocked(8));
            Assert.True(commodities.isLocked(9));
            PlayerGrowbedMediator growbeds = PlayerGrowbedMediator.getInstance();
            Assert.False(growbeds.isGrowbedLocked(1));
            Assert.True(growbeds.isGrowbedLocked(2));
        }
    }
}
