/*
 * Extension methods that give farmer stats a default task order, default on flags and a display
 * title. Both default methods return a new list on every call, with the same entries whatever the
 * receiver value, so a caller may change its result without affecting later calls.
 */
using Quantum.Seed.Modules.Language;
using System.Collections.Generic;
using Quantum;

namespace Hydroponic.EmployeeSystem
{
    public static class EEmployeeFarmerStatsExtensions
    {
        public static List<EEmployeeFarmerStats> getDefaultPrioritize(this EEmployeeFarmerStats _stat)
        {
            return new List<EEmployeeFarmerStats>()
            {
                EEmployeeFarmerStats.Maintenance,
                EEmployeeFarmerStats.Planting,
                EEmployeeFarmerStats.Harvest
            };
        }

        /// <summary>
        /// This list has as many entries as the getDefaultPrioritize list, and every entry is true.
        /// </summary>
        public static List<bool> getDefaultActivePriorities(this EEmployeeFarmerStats _stat)
        {
            return new List<bool>()
            {
                true,
                true,
                true
            };
        }

        public static string getTitleText(this EEmployeeFarmerStats _stat)
        {
            switch (_stat)
            {
                case EEmployeeFarmerStats.HardWork:
                    return "Hard Work";
                case EEmployeeFarmerStats.Planting:
                    return "Planting";
                case EEmployeeFarmerStats.Maintenance:
                    return "Maintenance";
                case EEmployeeFarmerStats.Harvest:
                    return "Harvest";
                case EEmployeeFarmerStats.None:
                    // Only the None label goes through translate here. The other titles come back
                    // as plain text, and any value not listed gives an empty string.
                    return "Do Nothing".translate();
            }

            return "";
        }
    }
}
