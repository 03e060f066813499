using Newtonsoft.Json.Linq;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeePutBoxAction : BaseEmployeeAction
    {
        private const float TIME_PER_PROGRESS = 1f;
        
        public EmployeePutBoxAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.PutBox, _params, _employee)
        { }

        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);
            // Fires after 1 second. started is cleared, but progress is not reset or checked, so
            // every later frame notifies again.
            currentProgress += _deltaTime;
            if (currentProgress >= TIME_PER_PROGRESS)
            {
                started = false;
                employee.notifyProgressAction(EEmployeeAction.PutBox, actionParams);
            }
        }
    }
}
