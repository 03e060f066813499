/*
 * Times taking a harvest box over a fixed two seconds, then stops and reports progress to the
 * employee's listener with the parameters it was created with. Stats play no part in the duration.
 */
using Newtonsoft.Json.Linq;
using Quantum.Utils;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeTakeHarvestBoxAction : BaseEmployeeAction
    {
        public EmployeeTakeHarvestBoxAction(
            IOnlineEmployee _employee,
            JObject _params
        ) : base(
            EEmployeeAction.TakeHarvestBox,
            _params,
            _employee
        )
        {
        }

        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);

            // As in the take-box action, there is no started guard here, because
            // OnlineEmployee.Update ticks only started actions.
            this.currentProgress += _deltaTime;
            if (this.currentProgress >= this.getTimePerProgress())
            {
                this.started = false;
                this.currentProgress = 0f;

                this.employee.notifyProgressAction(
                        _action: EEmployeeAction.TakeHarvestBox, 
                        _params: this.actionParams
                    );
            }
        }

        private float getTimePerProgress()
        {
            return 2f; // 2 sec
        }
        
        public override void cancelAction()
        {
            base.cancelAction();
        }
    }
}
