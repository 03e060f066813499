/*
 * Employee roles; None at 0 means no role is assigned.
 */
namespace Hydroponic.EmployeeSystem
{
    public enum EEmployeeWorkType
    {
        None,
        Farmer,
        Restocker,
        Cashier,
        Builder
    }
}
