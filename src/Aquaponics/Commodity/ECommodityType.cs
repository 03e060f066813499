/*
 * Commodity kinds; Plant (1) and Fish (2) carry the same numbers as in EGrowbedStorageType.
 */
namespace Aquaponics.Commodity
{
    public enum ECommodityType
    {
        None,
        Plant,
        Fish,
        Mixed
    }
}
