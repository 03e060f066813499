/*
 * Points where equipment attaches on a character; None is 0 and so is the default value.
 */
namespace Aquaponics.Character
{
    public enum EEquipmentPoint
    {
        None,
        LeftHand,
        RightHand
    }
}
