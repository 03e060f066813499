/*
 * Lock state of a rack purchase entry; LOCKED is 0, the default.
 */
namespace Aquaponics.Tablet
{
    public enum BuyRackState
    {
        LOCKED,
        UNLOCKED
    }
}
