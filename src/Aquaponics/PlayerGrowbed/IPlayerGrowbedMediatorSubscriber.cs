/*
 * Receives growbed events: a build, a harvest, seed and growbed purchases, and nutrient use, each
 * named by persistent ids and, for nutrients, also a string key.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.PlayerGrowbed
{
    public interface IPlayerGrowbedMediatorSubscriber
    {
        public void onGrowbedBuilt(int _persistentId);
        public void onCommodityHarvested(int _growbedPersistentId, int _commodityPersistentId);
        public void onSeedBought(int _idPersistentCommodity);
        public void onConstructionGrowbedBought(int _idPersistentConstruction);
        public void onNutrientApplied(int _idPersistentNutrient, string _keyNutrient);
    }
}
