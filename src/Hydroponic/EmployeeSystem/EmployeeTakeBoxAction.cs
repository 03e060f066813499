/*
 * Times a box pickup over a fixed one second, whatever the employee's stats, and then reports
 * progress with the original parameters. It starts no animation.
 */
using Newtonsoft.Json.Linq;
using Quantum.Utils;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeTakeBoxAction : BaseEmployeeAction
    {
        private readonly int boxId;
        
        public EmployeeTakeBoxAction(
            IOnlineEmployee _employee, 
            JObject _params
        ) : base(
            EEmployeeAction.TakeBox, 
            _params, 
            _employee
        )
        {
            // A missing key gives -1.
            this.boxId = _params.get<int>("box_id", -1);
        }

        
        public override void continueAction(
            float _deltaTime
        )
        {
            base.continueAction(_deltaTime);

            // This method does not check started itself. It relies on OnlineEmployee.Update, which
            // ticks only started actions.
            this.currentProgress += _deltaTime;
            // A frame of 0.4 seconds, for example, completes on the third tick, at 1.2 seconds.
            if (this.currentProgress >= 1f)
            {
                this.started = false;
                this.currentProgress = 0f;

                this.employee.notifyProgressAction(
                        _action: EEmployeeAction.TakeBox,
                        _params: this.actionParams
                    );
            }
        }

        public override void cancelAction()
        {
            base.cancelAction();
        }
    }
}
