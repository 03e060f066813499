/*
 * Plays the idle animation. Once three seconds of continued time have built up, it clears started
 * and reports Idle as done to the employee.
 */
using Newtonsoft.Json.Linq;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeIdleAction : BaseEmployeeAction
    {
        /// <summary>
        /// Counts from construction; startAction resets currentProgress but not this field.
        /// </summary>
        private float currentTime;

        public EmployeeIdleAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.Idle, _params, _employee)
        { }

        public override void startAction()
        {
            base.startAction();
            employee.rpc_startActionAnimation(EEmployeeAction.Idle);
        }
        
        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);
            currentTime += _deltaTime;
            if (currentTime >= 3)
            {
                started = false;
                employee.onActionDone(EEmployeeAction.Idle);
            }
        }
        
        public override void cancelAction()
        {
            employee.rpc_stopActionAnimation(EEmployeeAction.Idle);
            base.cancelAction();
        }
    }
}
