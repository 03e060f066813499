/*
 * Holds the fixed role labels and an employee-left message template containing a {NAME} token.
 */
namespace Hydroponic.EmployeeSystem
{
    public class LangKey
    {
        public const string ROLE_NONE = "Do Nothing";
        public const string ROLE_FARMING = "Farming";
        public const string ROLE_STOCKING = "Shelf Stocking";
        public const string ROLE_CASHIER = "Cashier";
        public const string ROLE_BUILDER = "Builder";
        public const string EMPLOYEE_LEFT_THE_JOB = "{NAME} left the job.";
    }
}
