/*
 * Plants seedlings and stocks fry from held boxes and checks the counts left in each box, the way
 * a part-used fry box stocks a second growbed, and the refusal when seedlings are aimed at the
 * tank.
 */
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class PlantingTests : GrowingFixture
    {
        /// <summary>Seedlings from the held seed box fill the plant spots; fry from the fry box fill the tank.</summary>
        [Fact]
        public void SeedlingsAndFryArePlantedFromTheHeldBoxes()
        {
            startWithGrowbed();
            buy(_seedBoxes: 1, _fryBoxes: 1);
            take("SeedBox(Clone)");
            clickAt("PlantSlot1");
            // One click on a plant spot fills all four spots, taking 4 of the box's 8 seedlings.
            Assert.Equal(4, commodities(ECommodityType.Plant).Length);
            Assert.Contains("Romaine Lettuce (4/8)", text("BoxInfo(Clone)"));
            putDownAt("SeedBoxDeployPoint_2");

            take("FryBox(Clone)");
            clickAt("FishTank");
            Assert.Equal(6, commodities(ECommodityType.Fish).Length);
            // 4 plants plus 6 fish give the growbed's 10 commodities, and the fry box keeps 8 - 6
            // = 2.
            Assert.Equal(10, growbedData.getCommodities().Count);
            Assert.Contains("Tilapia (2/8)", text("BoxInfo(Clone)"));
        }

        /// <summary>A fry box left at 2/8 stocks its two fry into a second growbed, and no more.</summary>
        [Fact]
        public void APartUsedFryBoxStocksOnlyTheFryLeftInIt()
        {
            startWithGrowbed();
            buy(_fryBoxes: 1);
            take("FryBox(Clone)");
            clickAt("FishTank");
            Assert.Contains("Tilapia (2/8)", text("BoxInfo(Clone)"));
            putDownAt("FryBoxDeployPoint_2");

            // Deploys growbed 1 straight through the manager at the loading dock, without a kit,
            // so there is a second tank to stock.
            Object.FindObjectOfType<InteractableGrowbedManager>().cmdDeployItem(1, Host.Scenes.LOADING_DOCK, Quaternion.identity);
            run("wait 0.1");
            take("FryBox(Clone)");
            run("goto FishTank#2");
            run("action Player/Interact");
            run("wait 2");
            // 6 fish in the first tank plus the 2 left in the box make 8 commodities in the scene;
            // the box had no more fry to give.
            Assert.Equal(8, Object.FindObjectsOfType<InteractableCommodity>().Length);
            Assert.Contains("Empty box (0/8)", text("BoxInfo(Clone)"));
        }

        /// <summary>Seedlings go only into plant spots.</summary>
        [Fact]
        public void SeedlingsAreNotPutInTheFishTank()
        {
            startWithGrowbed();
            buy(_seedBoxes: 1);
            take("SeedBox(Clone)");
            clickAt("FishTank");
            // The misplaced seedlings add nothing to the growbed.
            Assert.Empty(growbedData.getCommodities());
            Assert.Contains("Incorrect deploy spot.", text("Notifications"));
        }
    }
}
