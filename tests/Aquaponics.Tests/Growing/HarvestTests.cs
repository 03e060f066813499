/*
 * Harvests through a held harvest box: grown regular plants go into the box in one click, while a
 * sick plant is refused and is removed only by holding Interact on it.
 */
using System.Linq;
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class HarvestTests : GrowingFixture
    {
        /// <summary>
        /// Single throws unless exactly one plant stands in the slot, so this lookup also checks
        /// the slot is filled once.
        /// </summary>
        private InteractableCommodity plantIn(int _slot)
        {
            return commodities(ECommodityType.Plant).Single(p => p.getTransient().getSlotId() == _slot);
        }

        /// <summary>Grown plants go, clicked one first, into a new harvest box in the hands.</summary>
        [Fact]
        public void GrownPlantsAreHarvestedIntoTheHeldHarvestBox()
        {
            startWithGrowbed();
            plantSeeds();
            // Seventeen seconds of waiting grows the seedlings to harvest.
            run("wait 17");
            // A box holds one quality: the regular grown ones (a plant may have turned special).
            int ready = commodities(ECommodityType.Plant).Count(p => p.isReadyToHarvest() && !p.getTransient().isSpecial());
            // At least one regular plant must be ready, or the harvest below proves nothing.
            Assert.True(ready > 0);

            run("goto NewHarvestBox");
            run("aim NewHarvestBox");
            run("action Player/Interact");
            run("wait 1.5");
            // The held harvest box is the one with an owner; Single fails if there is no such box
            // or more than one.
            BoxObject box = Object.FindObjectsOfType<BoxObject>().Single(b => b.getBoxType() == EBoxType.Harvest && b.getOwner() != null);
            Assert.Contains("Empty box", text("BoxInfo(Clone)"));

            InteractableCommodity first = commodities(ECommodityType.Plant).First(p => p.isReadyToHarvest() && !p.getTransient().isSpecial());
            clickAt("PlantSlot" + first.getTransient().getSlotId());
            // One click harvests every ready regular plant: with 3 ready, the box holds 3 and 4 -
            // 3 = 1 plant stays, and the info reads "Romaine Lettuce (3/8)".
            Assert.Equal(ready, box.getCommodityCount());
            // Id 1 is romaine lettuce, the crop of the seed box.
            Assert.Equal(1, box.getTransient().getCommodityId());
            Assert.Equal(4 - ready, commodities(ECommodityType.Plant).Length);
            Assert.Contains("Romaine Lettuce (" + ready + "/8)", text("BoxInfo(Clone)"));
        }

        /// <summary>A seedling whose health fails falls sick: not harvested, and holding Interact on it removes it.</summary>
        [Fact]
        public void AnInfectedPlantIsRemovedByHolding()
        {
            startWithGrowbed();
            plantSeeds();
            // Low health and early growth, set straight on slot 2's data, must make that plant
            // sick within 1.5 seconds.
            plantIn(2).getTransient().setHealth(5f);
            plantIn(2).getTransient().setGrowthPercent(0.2f);
            run("wait 1.5");
            Assert.True(plantIn(2).isSick());

            // clicked with a harvest box, it is not harvested
            run("goto NewHarvestBox");
            run("aim NewHarvestBox");
            run("action Player/Interact");
            run("wait 1.5");
            clickAt("PlantSlot2");
            Assert.Contains("This commodity is infected and will die. Hold to remove it.", text("Notifications"));
            // The refused click leaves all four plants in place.
            Assert.Equal(4, commodities(ECommodityType.Plant).Length);

            run("goto Growbed(Clone)");
            run("aim PlantSlot2");
            // The number after the action is how long Interact is held, here 2.2 seconds.
            run("action Player/Interact 2.2");
            run("wait 0.2");
            Assert.DoesNotContain(commodities(ECommodityType.Plant), p => p.getTransient().getSlotId() == 2);
            // Only the three remaining plants are left in the growbed's data, since no fish were
            // stocked.
            Assert.Equal(3, growbedData.getCommodities().Count);
        }
    }
}
