/*
 * Kind of goods a sell storage holds; None is 0.
 */
namespace Aquaponics.StorageSell
{
    public enum EStorageSellType
    {
        None,
        Plant,
        Fish,
        Nutrient
    }
}
