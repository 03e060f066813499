/*
 * Persists the clock's unit values as attributes named after each EClockUnitType member. Reading
 * returns -1 for a missing attribute, which ClockManager treats as starting from the unit's
 * minimum. Before a save, the current value of each unit held by the ClockManager singleton is
 * written to _data under its enum name, and types the manager lacks are skipped.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Clock
{
    public class ClockTransient : Transient<ClockTransient>, IClockTransient
    {
        public int getUnitValue(EClockUnitType _unitType)
        {
            if (hasAttribute(_unitType.ToString()))
            {
                return getAttribute<int>(_unitType.ToString());
            }

            return -1;
        }

        public override JObject mutateDataBeforeSave(ITransient _transient, JObject _data)
        {
            JObject jObject          = base.mutateDataBeforeSave(_transient, _data);
            var     enumValuesArray  = System.Enum.GetValues(typeof(EClockUnitType));
            foreach (EClockUnitType clockUnitType in enumValuesArray)
            {
                int unitValue = ClockManager.getInstance().getUnitValue(clockUnitType);
                if (unitValue != -1)
                {
                    _data[clockUnitType.ToString()] = unitValue;
                }
            }

            return jObject;
        }
    }
}
