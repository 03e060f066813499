/*
 * Clock units in declared order from Second (1) to Year (6), with None as 0.
 */
namespace Aquaponics.Clock
{
    public enum EClockUnitType
    {
        None,
        Second,
        Minute,
        Hour,
        Day,
        Month,
        Year
    }
}
