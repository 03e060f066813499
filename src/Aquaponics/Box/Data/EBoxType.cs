/*
 * Box kinds; Seed and Harvest are 1 and 2, the same numbers as in ECommoditySellType.
 */
namespace Aquaponics.Box.Data
{
    public enum EBoxType
    {
        None,
        Seed,
        Harvest,
        Container
    }
}
