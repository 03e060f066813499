/*
 * Storage kinds; None is 0, so an unset field reads None, and Plant and Fish are 1 and 2.
 */
namespace Aquaponics.AquaponicsGrowbed.Storage
{
    public enum EGrowbedStorageType
    {
        None,
        Plant,
        Fish
    }
}
