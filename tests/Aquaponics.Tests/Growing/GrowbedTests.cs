/*
 * Checks the small growbed's storages and its moved position, then selling it: an empty growbed is
 * sold after confirmation, and one holding fish is refused with a notification.
 */
using Aquaponics.AquaponicsGrowbed.Storage;
using Aquaponics.InteractableGrowbed;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class GrowbedTests : GrowingFixture
    {
        /// <summary>A storage per slot, held and dropped at a free spot (the fixture's move), then sold empty.</summary>
        [Fact]
        public void TheGrowbedShowsItsSlotsMovesAndIsSoldWhenEmpty()
        {
            startWithGrowbed();
            // The first plant storage must hold 4 containers, and the growbed must carry five
            // storage objects in all.
            Assert.Equal(4, growbed.GetComponentsInChildren<AquaponicsPlantStorage>()[0].getCountContainer());
            Assert.Equal(5, growbed.GetComponentsInChildren<InteractableGrowbedStorageObject>().Length);
            // The fixture's move puts the growbed at (3, 0, 3) and marks it as moved.
            Assert.True(Vector3.Distance(new Vector3(3f, 0f, 3f), growbedData.getPosition()) < 0.01f);
            Assert.True(growbedData.isMovedOnce());

            run("goto Growbed(Clone)");
            run("aim Growbed(Clone)/GrowbedModel(Clone)");
            // InteractAlt2 on the model opens the sale confirmation, which must quote $100.
            run("action Player/InteractAlt2");
            run("wait 0.2");
            Assert.Contains("Small Growbed for $100", text("GlobalConfirmation"));
            run("click yes_btn");
            run("wait 0.2");
            Assert.False(growbed);
            // After the sale, the money shown matches the $500 of a new game.
            Assert.Equal("$500", text("HUDMoney/money_txt"));
        }

        /// <summary>A growbed with commodities is not sold.</summary>
        [Fact]
        public void AGrowbedWithCommoditiesIsNotSold()
        {
            startWithGrowbed();
            buy(_fryBoxes: 1);
            take("FryBox(Clone)");
            // Stocking the fry leaves the growbed holding commodities, which is what blocks the
            // sale.
            clickAt("FishTank");
            putDownAt("FryBoxDeployPoint_2");
            run("goto Growbed(Clone)");
            run("aim Growbed(Clone)/GrowbedModel(Clone)");
            run("action Player/InteractAlt2");
            Assert.Contains("Harvest all plants and fish from the growbed before selling it.", text("Notifications"));
            // The growbed object must still exist, so the refusal did not destroy it.
            Assert.True(growbed);
        }
    }
}
