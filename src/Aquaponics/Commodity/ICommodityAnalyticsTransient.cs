/*
 * Two counters, harvestable and deployed, changed through add methods that take an int; no setter
 * or reset is declared.
 */
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Commodity
{
    public interface ICommodityAnalyticsTransient : ITransient
    {
        void addHarvestable(int _value);
        
        void addDeployed(int _value);

        int getCountHarvestable();
        
        int getCountDeployed();
    }
}
