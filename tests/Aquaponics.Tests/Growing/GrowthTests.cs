/*
 * Tests how planted commodities grow and fall sick. The first test lets the game's tick run for a
 * few seconds and checks growth, harvest readiness and the growbed's analytics. The other tests
 * reset one seedling through seedling() and call server_updateGrowth or server_updateHealth once,
 * then check the values that result. seedling() must run first in each of these tests, because it
 * is what sets seedlingView.
 */
using System.Linq;
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class GrowthTests : GrowingFixture
    {
        /// <summary>The game tick grows the planted seedlings once a second until they are harvestable.</summary>
        [Fact]
        public void TheTickGrowsSeedlingsToHarvestable()
        {
            startWithGrowbed();
            plantSeeds();
            InteractableCommodity[] plants = commodities(ECommodityType.Plant);
            // Growth is summed over every plant, so the check does not depend on which plant grew.
            float before = plants.Sum(p => p.getTransient().getGrowthPercent());
            run("wait 2");
            Assert.True(plants.Sum(p => p.getTransient().getGrowthPercent()) > before + 0.2f);
            run("wait 16");
            // Sick plants need not reach harvest, so only the healthy ones are checked. NotEmpty
            // stops Assert.All from passing on an empty array.
            InteractableCommodity[] healthy = plants.Where(p => !p.isSick()).ToArray();
            Assert.NotEmpty(healthy);
            Assert.All(healthy, p => Assert.True(p.isReadyToHarvest()));
            ICommodityAnalyticsTransient analytics = growbed.getCommodityAnalyticsData().Single();
            Assert.Equal(4, analytics.getCountDeployed());
            // The harvestable count must match the healthy plants exactly, so no sick plant is
            // counted.
            Assert.Equal(healthy.Length, analytics.getCountHarvestable());
        }

        // ---- the growth and health rules, on one planted seedling (rate 0.05, harvest from 0.9, seedling phase below 0.5) ----

        private CommodityTransient seedling(float _health, float _growth)
        {
            startWithGrowbed();
            plantSeeds();
            InteractableCommodity plant = commodities(ECommodityType.Plant)[0];
            seedlingView = plant;
            CommodityTransient data = plant.getTransient();
            // Sickness and quality are cleared so that each rule test starts from a regular, well
            // seedling before its own health and growth are set.
            data.setSick(false);
            data.setQualityState(ECommodityQualityState.Regular);
            data.setHealth(_health);
            data.setGrowthPercent(_growth);
            return data;
        }

        /// <summary>
        /// Null until seedling() assigns it.
        /// </summary>
        private InteractableCommodity seedlingView;

        [Fact]
        public void AHealthyCommodityGrowsByItsRate()
        {
            CommodityTransient data = seedling(100f, 0.2f);
            // The first argument is the nutrient effect and the second is the special chance; both
            // are zero here.
            seedlingView.server_updateGrowth(0f, 0f);
            // 0.2 plus the rate of 0.05 gives 0.25, compared to three decimals.
            Assert.Equal(0.25f, data.getGrowthPercent(), 3);
        }

        [Fact]
        public void LowHealthHoldsGrowthShortOfHarvest()
        {
            CommodityTransient data = seedling(20f, 0.84f);
            seedlingView.server_updateGrowth(0f, 0f);
            // Unheld growth would reach 0.89, but health 20 holds it at 0.85, under the harvest
            // mark of 0.9.
            Assert.Equal(0.85f, data.getGrowthPercent(), 3);
            Assert.False(data.isReadyToHarvest());
        }

        [Fact]
        public void LowHealthNeverLowersGrowthAlreadyPastTheHold()
        {
            CommodityTransient data = seedling(20f, 0.92f);
            seedlingView.server_updateGrowth(0f, 0f);
            Assert.Equal(0.92f, data.getGrowthPercent(), 3);
            Assert.True(data.isReadyToHarvest());
        }

        [Fact]
        public void NutrientLiftsLowHealthSoGrowthReachesHarvest()
        {
            CommodityTransient data = seedling(20f, 0.86f);
            // A nutrient of 50 lifts the health hold, so 0.86 grows past 0.9.
            seedlingView.server_updateGrowth(50f, 0f);
            Assert.True(data.isReadyToHarvest());
        }

        [Fact]
        public void ASeedlingBelowTenHealthFallsSick()
        {
            CommodityTransient data = seedling(5f, 0.2f);
            // Health 5 is below 10 and growth 0.2 is inside the seedling phase, so the seedling
            // falls sick.
            seedlingView.server_updateHealth(0f);
            Assert.True(data.isSick());
        }

        [Fact]
        public void AnEscapedSicknessRollCostsHealth()
        {
            CommodityTransient data = seedling(30f, 0.2f);
            seedlingView.server_updateHealth(0f);
            Assert.False(data.isSick());
            // Escaping the roll still costs 5 health: 30 becomes 25.
            Assert.Equal(25f, data.getHealth(), 3);
        }

        [Fact]
        public void PastTheSeedlingPhaseNoSicknessStrikes()
        {
            CommodityTransient data = seedling(5f, 0.6f);
            // At growth 0.6 the seedling phase is over, so it neither falls sick nor loses health.
            seedlingView.server_updateHealth(0f);
            Assert.False(data.isSick());
            Assert.Equal(5f, data.getHealth(), 3);
        }

        [Fact]
        public void NearlyGrownWithFullSpecialChanceTurnsSpecial()
        {
            CommodityTransient data = seedling(100f, 0.91f);
            seedlingView.server_updateGrowth(0f, 100f);
            Assert.True(data.isSpecial());
        }

        [Fact]
        public void WithoutSpecialChanceItStaysRegular()
        {
            CommodityTransient data = seedling(100f, 0.91f);
            // A negative chance never makes the commodity special.
            seedlingView.server_updateGrowth(0f, -5f);
            Assert.False(data.isSpecial());
        }
    }
}
