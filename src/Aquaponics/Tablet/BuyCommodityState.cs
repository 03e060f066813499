/*
 * Lock state of a commodity purchase entry; LOCKED is 0, the default.
 */
namespace Aquaponics.Tablet
{
    public enum BuyCommodityState
    {
        LOCKED,
        UNLOCKED
    }
}
