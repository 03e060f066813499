/*
 * Keeps the employee resting for a duration derived from the HardWork stat. When the time runs out
 * it reports through onActionDone rather than as progress, so the employee drops this action and
 * its listener is told the action is done. Unlike the progress-based actions, this one ends
 * itself.
 */
using Hydroponic.EmployeeSystem;
using Newtonsoft.Json.Linq;
using Quantum.Utils;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeRestAction : BaseEmployeeAction
    {
        private readonly float timePerProgress;

        public EmployeeRestAction(
            IOnlineEmployee _employee, 
            JObject _params
        ) : base(
            EEmployeeAction.Rest, 
            _params, 
            _employee
        )
        {
            this.timePerProgress = _employee.getFarmerWorkTime(
                    _farmerStats: EEmployeeFarmerStats.HardWork
                );
        }
        
        public override void startAction()
        {
            base.startAction();

            // getActionAnimation has no case for Rest and returns None, so the client call plays
            // no animation.
            this.employee.rpc_startActionAnimation(
                _action: EEmployeeAction.Rest
            );
        }

        public override void continueAction(
            float _deltaTime
        )
        {
            base.continueAction(_deltaTime);

            if (!this.started) return;
            
            this.currentProgress += _deltaTime;
            if (this.currentProgress >= this.timePerProgress)
            {
                this.started = false;

                // onActionDone calls cancelAction on this action and then clears it from the
                // employee, so currentProgress needs no reset here.
                this.employee.onActionDone(
                        _action: EEmployeeAction.Rest
                    );
            }
        }

        public override void cancelAction()
        {
            this.employee.rpc_stopActionAnimation(
                _action: EEmployeeAction.Rest
            );

            base.cancelAction();
        }
    }
}
