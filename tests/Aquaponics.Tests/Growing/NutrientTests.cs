using Nutrient;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class NutrientTests : GrowingFixture
    {
        /// <summary>Takes the bought nutrient and walks round the store sign, which stands between it and the growbed.</summary>
        private void takeNutrient()
        {
            run("goto Nutrient(Clone)");
            run("aim Nutrient(Clone)");
            run("action Player/Interact");
            run("wait 1");
            run("goto FryBoxDeployPoint_1");
        }

        /// <summary>The nutrient picked up, poured into the tank unit by unit, its effects applied, then put down and gone.</summary>
        [Fact]
        public void TheHeldNutrientIsPouredIntoTheTankAndItsEffectsApplied()
        {
            startWithGrowbed();
            buy(_nutrients: 1);
            NutrientObject nutrient = Object.FindObjectOfType<NutrientObject>();
            Assert.Equal(4, nutrient.getTransient().getNutrientCount());
            takeNutrient();
            Assert.Contains("Basic Nutrient (x4)", text("BoxInfo(Clone)"));

            clickAt("FishTank", 3f);
            Assert.Equal(0, nutrient.getTransient().getNutrientCount());
            Assert.Equal(50f, growbed.getNutrientPercentageEffect());
            Assert.Equal(10f, growbed.getSpecialCommodityPercentageEffect());

            run("action Player/ReleaseCarryingObject");
            run("wait 1");
            Assert.False(nutrient);
        }

        /// <summary>A nutrient with its uses left, put down, lands where the camera aims and keeps its count.</summary>
        [Fact]
        public void ANutrientWithUsesLeftPutDownStaysWithItsCount()
        {
            startNewGame();
            buy(_nutrients: 1);
            NutrientObject nutrient = Object.FindObjectOfType<NutrientObject>();
            run("goto Nutrient(Clone)");
            run("aim Nutrient(Clone)");
            run("action Player/Interact");
            run("wait 1");
            run("goto NutrientDeployPoint_3");
            run("aim NutrientDeployPoint_3");
            run("action Player/ReleaseCarryingObject");
            run("wait 1.5");
            Assert.True(nutrient);
            Assert.Null(nutrient.transform.parent);
            Assert.Equal(4, nutrient.getTransient().getNutrientCount());
            Assert.DoesNotContain("Basic Nutrient", text("BoxInfo(Clone)"));
        }

        /// <summary>Nutrients go only into the water.</summary>
        [Fact]
        public void NutrientIsNotPutOnAPlantSpot()
        {
            startWithGrowbed();
            buy(_nutrients: 1);
            takeNutrient();
            clickAt("PlantSlot1");
            Assert.Contains("The nutrients can only be placed in water.", text("Notifications"));
            Assert.Equal(0f, growbed.getNutrientPercentageEffect());
        }
    }
}
