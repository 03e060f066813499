/*
 * Live state of one growing commodity: growth percent and rate, health, sickness, quality state,
 * slot id and minimum harvest percent. Harvest readiness is read through isReadyToHarvest.
 */
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Commodity
{
    public interface ICommodityTransient : ITransient
    {
        /// <summary>
        /// Growth percent, health and minimum harvest percent are floats, and the interface sets no
        /// range for them.
        /// </summary>
        void setGrowthPercent(float _growthPercent);

        float getGrowthPercent();

        float getGrowthRate();

        void setHealth(float _health);

        float getHealth();

        void setSick(bool _sick);

        bool isSick();

        void setQualityState(ECommodityQualityState _qualityState);

        ECommodityQualityState getQualityState();

        bool isSpecial();

        bool isReadyToHarvest();

        ECommodityType getCommodityType();
        
        void setSlotId(int _slotId);

        int getSlotId();

        float getMinHarvestPercent();
    }
}
