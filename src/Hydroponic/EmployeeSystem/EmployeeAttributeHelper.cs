/*
 * Maps each working farmer stat to its attribute key string; None and any value not listed map to
 * an empty string.
 */
namespace Hydroponic.EmployeeSystem
{
    public static class EmployeeAttributeHelper
    {
        public static string getAttributeKey(this EEmployeeFarmerStats _farmerStat)
        {
            switch (_farmerStat)
            {
                case EEmployeeFarmerStats.HardWork:
                    return "statHardWork";
                case EEmployeeFarmerStats.Planting:
                    return "statPlanting";
                case EEmployeeFarmerStats.Maintenance:
                    return "statMaintenance";
                case EEmployeeFarmerStats.Harvest:
                    return "statHarvest";
            }

            return "";
        }
    }
}
