namespace Hydroponic.EmployeeSystem
{
    /// <summary>
    /// camelCase keys for saved employee fields; they differ from the snake_case keys in
    /// EmployeeAttributes, so the two sets are not interchangeable.
    /// </summary>
    public static class EmployeePersistentAttribute
    {
        public const string EMPLOYEE_NAME = "employeeName";
        public const string STAT_HARD_WORK = "statHardWork";
        public const string STAT_PLANTING = "statPlanting";
        public const string STAT_MAINTENANCE = "statMaintenance";
        public const string STAT_HARVEST = "statHarvest";
        public const string CONTRACT_DAYS = "contractDays";
        /// <summary>
        /// The constant name says prioritize, but the stored key is farmerPriorities.
        /// </summary>
        public const string EMPLOYEE_PRIORITIZE = "farmerPriorities";
        public const string ACTIVE_PRIORITIES = "activePriorities";
    }
}
