/*
 * Steps an employee can perform; None is 0, and Fired sits last as value 12.
 */
namespace Hydroponic.EmployeeSystem
{
    public enum EEmployeeAction
    {
        None,
        Idle,
        Move,
        BuildGrowbed,
        TakeBox,
        DeploySeed,
        Rest,
        RemoveInfectedCommodity,
        TakeHarvestBox,
        HarvestCommodity,
        DeployHarvestBox,
        PutBox,
        Fired,
    }
}
