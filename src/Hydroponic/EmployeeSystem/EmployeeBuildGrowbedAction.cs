/*
 * Runs the growbed-building action. It starts the build animation, reports a progress tick to the
 * employee once per second of accumulated time for as long as it keeps being continued, and stops
 * the animation on cancel.
 */
using Newtonsoft.Json.Linq;
using Quantum.Utils;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public class EmployeeBuildGrowbedAction : BaseEmployeeAction
    {
        private int growbedId;
        private const float TIME_PER_PROGRESS = 1f;
        
        public EmployeeBuildGrowbedAction(IOnlineEmployee _employee, JObject _params) : base(EEmployeeAction.BuildGrowbed, _params, _employee)
        {
            growbedId = _params.get<int>("growbed_id", -1);
        }

        public override void startAction()
        {
            base.startAction();
            employee.rpc_startActionAnimation(EEmployeeAction.BuildGrowbed);
        }

        public override void continueAction(float _deltaTime)
        {
            base.continueAction(_deltaTime);
            currentProgress += _deltaTime;
            // Example: three frames of 0.4 s add up to 1.2 s, which triggers a tick and resets the
            // timer to 0, dropping the extra 0.2 s. started stays set, so ticks repeat every
            // second.
            if (currentProgress >= TIME_PER_PROGRESS)
            {
                currentProgress = 0f;
                employee.notifyProgressAction(EEmployeeAction.BuildGrowbed, actionParams);
            }
        }
        
        public override void cancelAction()
        {
            employee.rpc_stopActionAnimation(EEmployeeAction.BuildGrowbed);
            base.cancelAction();
        }
    }
}
