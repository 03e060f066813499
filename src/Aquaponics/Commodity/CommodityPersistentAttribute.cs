/*
 * Internal camelCase keys for commodity persistent values, kept apart from the snake_case set in
 * CommodityAttribute.
 */
namespace Aquaponics.Commodity
{
    internal static class CommodityPersistentAttribute
    {
        public const string GROWTH_RATE = "growthRate";
        public const string MIN_HARVEST_PERCENT = "minHarvestPercent";
        public const string COMMODITY_TYPE = "commodityType";
    }
}
