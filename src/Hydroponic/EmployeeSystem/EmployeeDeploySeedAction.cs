/*
 * Runs seed planting as a one-shot timed action. It starts the planting animation, waits for the
 * employee's planting work time, reports progress once, and stops the animation on cancel.
 */
using Newtonsoft.Json.Linq;
using Quantum.Utils;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeDeploySeedAction : BaseEmployeeAction
    {
        private readonly int growbedId;
        private readonly float timePerProgress;
        
        public EmployeeDeploySeedAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.DeploySeed, _params, _employee)
        {
            growbedId = _params.get<int>("growbed_id", -1);
            // The duration is fixed at construction, so a later stat change does not affect this
            // instance.
            timePerProgress = _employee.getFarmerWorkTime(EEmployeeFarmerStats.Planting);
        }

        public override void startAction()
        {
            base.startAction();
            employee.rpc_startActionAnimation(EEmployeeAction.DeploySeed);
        }

        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);
            // Clearing started after the report makes later frames return here. With a 2 s work
            // time and 0.5 s frames, the report fires on the fourth frame and not again until
            // startAction is called again.
            if (!started) return;
            currentProgress += _deltaTime;
            if (currentProgress >= timePerProgress)
            {
                started = false;
                currentProgress = 0;
                employee.notifyProgressAction(EEmployeeAction.DeploySeed, actionParams);
            }
        }

        public override void cancelAction()
        {
            employee.rpc_stopActionAnimation(EEmployeeAction.DeploySeed);
            base.cancelAction();
        }
    }
}
