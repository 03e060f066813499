/*
 * Holds the fixed stat range and per-task time bounds, in seconds, that employee actions use to
 * turn a farmer stat into a work duration. The two lookup methods select the lower or upper time
 * bound for one farmer stat, and OnlineEmployee.getFarmerWorkTime feeds both into its scaling.
 */
namespace Hydroponic.EmployeeSystem
{
    public static class EmployeeConstants
    {

        /// <summary>
        /// Stats are read on a 0 to 100 scale, and getFarmerWorkTime subtracts a stat from this
        /// maximum before scaling it.
        /// </summary>
        public const int MAX_STAT = 100;
        public const int MIN_STAT = 0;

        public const float MIN_PLANTING_TIME = 1;
        public const float MIN_HARD_WORK_TIME = 1;
        public const float MIN_MAINTENANCE_TIME = 1;
        public const float MIN_HARVEST_TIME = 1;
        
        public const float MAX_PLANTING_TIME = 3;
        public const float MAX_HARD_WORK_TIME = 3;
        public const float MAX_MAINTENANCE_TIME = 3;
        public const float MAX_HARVEST_TIME = 3;

        public const float TAKE_BOX_TIME = 1f;
        public const float IDLE_TIME = 3f;
        public const float PUT_BOX_TIME = 1;


        /// <summary>
        /// Any stat not listed in the switch falls to the default and yields 0, so both bounds are
        /// then 0.
        /// </summary>
        public static float getFarmerMinTime(
            EEmployeeFarmerStats _farmerStats
        )
        {
            switch (_farmerStats)
            {
                case EEmployeeFarmerStats.HardWork:
                    return MIN_HARD_WORK_TIME;
                case EEmployeeFarmerStats.Planting:
                    return MIN_PLANTING_TIME;
                case EEmployeeFarmerStats.Maintenance:
                    return MIN_MAINTENANCE_TIME;
                case EEmployeeFarmerStats.Harvest:
                    return MIN_HARVEST_TIME;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Mirrors getFarmerMinTime. For Maintenance, for example, the pair of bounds is 1 and 3
        /// seconds.
        /// </summary>
        public static float getFarmerMaxTime(
            EEmployeeFarmerStats _farmerStats
        )
        {
            switch (_farmerStats)
            {
                case EEmployeeFarmerStats.HardWork:
                    return MAX_HARD_WORK_TIME;
                case EEmployeeFarmerStats.Planting:
                    return MAX_PLANTING_TIME;
                case EEmployeeFarmerStats.Maintenance:
                    return MAX_MAINTENANCE_TIME;
                case EEmployeeFarmerStats.Harvest:
                    return MAX_HARVEST_TIME;
                default:
                    return 0f;
            }
        }

    }
}
