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
            // Fires after 1 second. started is cleared and progress is reset, so it notifies
            // only once per start.
            currentProgress += _deltaTime;
            if (started && currentProgress >= TIME_PER_PROGRESS)
            {
                started = false;
                currentProgress = 0f;
                employee.notifyProgressAction(EEmployeeAction.PutBox, actionParams);
            }
        }
    }
}
