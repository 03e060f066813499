/*
 * Holds one clock counter with an inclusive minRange..maxRange and the unit type it reports as. It
 * does no range checking itself: add and setValue accept any number. ClockManager sets a value
 * back to minRange only after it exceeds maxRange.
 */
namespace Aquaponics.Clock
{
    public class ClockUnit
    {
        private readonly    EClockUnitType  unitType;
        private readonly    int             minRange;
        private readonly    int             maxRange;
        private             int             value;
        
        public ClockUnit(EClockUnitType _unitType, int _minRange, int _maxRange)
        {
            unitType    = _unitType;
            minRange    = _minRange;
            maxRange    = _maxRange;
            // A new unit starts at its minimum, the same value reset restores.
            value       = minRange;
        }

        internal int getMaxRange()
        {
            return maxRange;
        }

        internal EClockUnitType getUnitType()
        {
            return unitType;
        }

        internal void add(int _value)
        {
            value += _value;
        }
        
        internal int getValue()
        {
            return value;
        }

        internal void reset()
        {
            value = minRange;
        }

        internal void setValue(int _value)
        {
            value = _value;
        }
    }
}
