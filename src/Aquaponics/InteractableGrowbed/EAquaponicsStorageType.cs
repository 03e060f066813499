/*
 * Internal kinds numbered from 1 with no zero member, so a default value (0) matches no name.
 */
namespace Aquaponics.InteractableGrowbed
{
    internal enum EAquaponicsStorageType
    {
        Plant = 1,
        Fish = 2
    }
}
