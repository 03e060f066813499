/*
 * Employee tiers, from Rookie at 0 to Advanced at 2.
 */
namespace Hydroponic.EmployeeSystem
{
    public enum EEmployeeTier
    {
        Rookie,
        Intermediate,
        Advanced
    }
}
