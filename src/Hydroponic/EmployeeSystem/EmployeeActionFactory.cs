/*
 * Builds the concrete action object for an action kind and passes along the employee and the JSON
 * parameters that each constructor reads. Each call returns a new instance. The caller then drives
 * it through startAction and continueAction, and cancelAction where needed, as declared on
 * BaseEmployeeAction.
 */
using Newtonsoft.Json.Linq;

namespace Hydroponic.EmployeeSystem
{
    public static class EmployeeActionFactory
    {
        public static IEmployeeAction getNewAction(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            switch (_action)
            {
                case EEmployeeAction.Idle:
                    return new EmployeeIdleAction(_employee, _params);
                case EEmployeeAction.Move:
                    return new EmployeeMoveAction(_employee, _params);
                case EEmployeeAction.BuildGrowbed:
                    return new EmployeeBuildGrowbedAction(_employee, _params);
                case EEmployeeAction.TakeBox:
                    return new EmployeeTakeBoxAction(_employee, _params);
                case EEmployeeAction.DeploySeed:
                    return new EmployeeDeploySeedAction(_employee, _params);
                case EEmployeeAction.Rest:
                    return new EmployeeRestAction(_employee, _params);
                case EEmployeeAction.RemoveInfectedCommodity:
                    return new EmployeeRemoveInfectedCommodityAction(_employee, _params);
                case EEmployeeAction.PutBox:
                    return new EmployeePutBoxAction(_employee, _params);
                case EEmployeeAction.TakeHarvestBox:
                    return new EmployeeTakeHarvestBoxAction(_employee, _params);
                case EEmployeeAction.HarvestCommodity:
                    return new EmployeeHarvestCommodityAction(_employee, _params);
                case EEmployeeAction.Fired:
                    return new EmployeeFiredAction(_employee, _params);
                // Any kind without a case here yields null, including DeployHarvestBox, which the
                // work-type mapping counts as Farmer work. Callers must check the result before
                // starting it.
                default:
                    return null;
            }
        }
    }
}
