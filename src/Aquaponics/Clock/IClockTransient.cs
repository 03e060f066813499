/*
 * Clock state extending ITransient; each unit's value is read separately by EClockUnitType.
 */
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Clock
{
    public interface IClockTransient : ITransient
    {
        int getUnitValue(EClockUnitType _unitType);
    }
}
