/*
 * Called with a unit type and its new int value, one unit per call.
 */
namespace Aquaponics.Clock
{
    public interface IClockSubscriber
    {
        void onUpdateClock(EClockUnitType _unitType, int _value);
    }
}
