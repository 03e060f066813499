/*
 * Keeps two running integer counters, harvestable and deployed, as attributes on a transient that
 * is skipped by save/load but whose two keys are registered for multiplayer sync. Each add method
 * reads the current count and writes back the sum, so a negative argument lowers the count; for
 * example, a count of 3 plus -1 stores 2.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Commodity
{
    public class CommodityAnalyticsTransient: Transient<CommodityAnalyticsTransient>, 
        ICommodityAnalyticsTransient
    {
        private const string COUNT_HARVESTABLE = "countHarvestable";
        private const string COUNT_DEPLOYED = "countDeployed";
        public override bool skipSaveLoad => true;

        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys( new List<string>()
            {
                COUNT_HARVESTABLE,
                COUNT_DEPLOYED
            });
        }

        public void addHarvestable(int _value)
        {
            int value = getCountHarvestable();
            setAttribute(COUNT_HARVESTABLE, value + _value);
        }

        public void addDeployed(int _value)
        {
            int value = getCountDeployed();
            setAttribute(COUNT_DEPLOYED, value + _value);
        }

        public int getCountHarvestable()
        {
            return getAttribute<int>(COUNT_HARVESTABLE);
        }

        public int getCountDeployed()
        {
            return getAttribute<int>(COUNT_DEPLOYED);
        }
    }
}
