namespace Hydroponic.EmployeeSystem
{
    /// <summary>
    /// Snake_case attribute keys for employee definitions: key, name, four role stats, hire cost,
    /// contract days and image.
    /// </summary>
    public static class EmployeeAttributes
    {
        public const string EMPLOYEE_KEY = "employee_key";
        /// <summary>
        /// EMPLOYEE_Name mixes case in its identifier, but its value is all lowercase like the
        /// others.
        /// </summary>
        public const string EMPLOYEE_Name = "employee_name";
        public const string STAT_FARMING = "stat_farming";
        public const string STAT_STOCKING = "stat_stocking";
        public const string STAT_CASHIER = "stat_cashier";
        public const string STAT_BUILDER = "stat_builder";
        public const string HIRE_COST = "hire_cost";
        public const string CONTRACT_DAYS = "contract_days";
        public const string IMAGE = "image";
    }
}
