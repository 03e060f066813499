/*
 * Runs harvesting as a one-shot timed action. It plays the harvest animation, waits for the
 * employee's harvest work time, sends a single progress notification, and stops the animation when
 * cancelled.
 */
using Newtonsoft.Json.Linq;
using Quantum.Utils;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeHarvestCommodityAction : BaseEmployeeAction
    {
        private readonly int growbedId;
        private readonly float timePerProgress;
        
        public EmployeeHarvestCommodityAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.HarvestCommodity, _params, _employee)
        {
            growbedId = _params.get<int>("growbed_id", -1);
            // Read once from the employee's Harvest work time when the action is built.
            timePerProgress = _employee.getFarmerWorkTime(EEmployeeFarmerStats.Harvest);
        }

        public override void startAction()
        {
            base.startAction();
            employee.rpc_startActionAnimation(EEmployeeAction.HarvestCommodity);
        }

        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);
            // After the report started is false, so further frames do nothing. For example, a 1.5
            // s work time with 0.5 s frames reports on the third frame only.
            if (!started) return;
            currentProgress += _deltaTime;
            if (currentProgress >= timePerProgress)
            {
                started = false;
                currentProgress = 0f;
                employee.notifyProgressAction(EEmployeeAction.HarvestCommodity, actionParams);
            }
        }

        public override void cancelAction()
        {
            employee.rpc_stopActionAnimation(EEmployeeAction.HarvestCommodity);
            base.cancelAction();
        }
    }
}
