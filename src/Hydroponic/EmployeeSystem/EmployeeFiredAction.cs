/*
 * Handles dismissal. Starting the action marks it started and reports Fired as done to the
 * employee at once, with no animation or timing.
 */
using Newtonsoft.Json.Linq;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeFiredAction : BaseEmployeeAction
    {
        public EmployeeFiredAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.Fired, _params, _employee)
        { }

        public override void startAction()
        {
            base.startAction();
            employee.onActionDone(EEmployeeAction.Fired);
        }
    }
}
