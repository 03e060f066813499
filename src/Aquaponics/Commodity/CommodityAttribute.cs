/*
 * Internal snake_case keys for commodity values. They differ in style from the camelCase keys in
 * CommodityPersistentAttribute, so each key must be used exactly as spelled.
 */
namespace Aquaponics.Commodity
{
    internal static class CommodityAttribute
    {
        public const string GROWTH_PERCENT = "growth_percent";
        public const string SLOT_ID = "slot_id";
        public const string HEALTH = "health";
        public const string IS_SICK = "is_sick";
        public const string QUALITY_STATE = "quality_state";
    }
}
