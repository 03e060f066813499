/*
 * Maps each employee action to the work role that may take it from a shared queue. Growbed
 * building is Builder work, and the six box, seed, infected-removal and harvest actions are Farmer
 * work. Every other action, such as Idle, Move or PutBox, falls to None.
 */
namespace Hydroponic.EmployeeSystem
{
    public static class EEmployeeActionExtension
    {
        public static EEmployeeWorkType getWorkType(this EEmployeeAction _action)
        {
            switch (_action)
            {
                case EEmployeeAction.BuildGrowbed:
                    return EEmployeeWorkType.Builder;
                case EEmployeeAction.TakeBox:
                case EEmployeeAction.DeploySeed:
                case EEmployeeAction.RemoveInfectedCommodity:
                case EEmployeeAction.TakeHarvestBox:
                case EEmployeeAction.HarvestCommodity:
                case EEmployeeAction.DeployHarvestBox:
                    return EEmployeeWorkType.Farmer;
                default:
                    return EEmployeeWorkType.None;
            }
        }
    }
}
