/*
 * Runs one timed step of the remove-infected-commodity task on the server, lasting a duration
 * taken from the employee's Maintenance stat. Starting plays the working animation on clients.
 * Each frame adds elapsed time, and once the duration is reached the action stops itself and
 * reports progress to the employee's listener with its original parameters.
 */
using Hydroponic.EmployeeSystem;
using Newtonsoft.Json.Linq;
using Quantum.Utils;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeRemoveInfectedCommodityAction : BaseEmployeeAction
    {
        private readonly int growbedId;
        private readonly float timePerProgress;

        public EmployeeRemoveInfectedCommodityAction(
            IOnlineEmployee _employee, 
            JObject _params
        ) : base(
            EEmployeeAction.RemoveInfectedCommodity, 
            _params, 
            _employee
        )
        {
            // A missing key gives -1.
            this.growbedId = _params.get<int>("growbed_id", -1);
            // Computed once in the constructor, so a stat change during the task does not alter
            // its duration.
            this.timePerProgress =
                _employee.getFarmerWorkTime(
                    _farmerStats: EEmployeeFarmerStats.Maintenance
                );
        }

        public override void startAction()
        {
            base.startAction();

            this.employee.rpc_startActionAnimation(
                _action: EEmployeeAction.RemoveInfectedCommodity
            );
        }
        
        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);

            // Once the step completes, started is false and OnlineEmployee.Update stops ticking
            // this action until something starts it again.
            if (!this.started) return;
            
            this.currentProgress += _deltaTime;
            if (this.currentProgress >= this.timePerProgress)
            {
                this.started = false;
                // Progress is reset so a restart of the same instance times a full step again.
                this.currentProgress = 0f;

                this.employee.notifyProgressAction(
                        _action: EEmployeeAction.RemoveInfectedCommodity, 
                        _params: this.actionParams
                    );
            }
        }

        public override void cancelAction()
        {
            // OnlineEmployee.doAction calls this when a new action replaces this one, and
            // onActionDone calls it too, so the working animation is stopped there rather than
            // when the step completes.
            this.employee.rpc_stopActionAnimation(
                _action: EEmployeeAction.RemoveInfectedCommodity
            );
            
            base.cancelAction();
        }

    }
}
