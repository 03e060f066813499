/*
 * Farmer stats with fixed values 0 to 4, so reordering the members keeps their numbers.
 */
namespace Hydroponic.EmployeeSystem
{
    public enum EEmployeeFarmerStats
    {
        None = 0,
        HardWork = 1,
        Planting = 2,
        Maintenance = 3,
        Harvest = 4,
    }
}
