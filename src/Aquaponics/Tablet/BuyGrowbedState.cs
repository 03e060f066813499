/*
 * Lock state of a growbed purchase entry; LOCKED is 0, the default.
 */
namespace Aquaponics.Tablet
{
    public enum BuyGrowbedState
    {
        LOCKED,
        UNLOCKED
    }
}
