/*
 * Walks an employee to a target. It hands the position and rotation from the JSON parameters to
 * the employee's NpcMovement and registers itself as the arrival callback that reports Move as
 * done.
 */
using Newtonsoft.Json.Linq;
using Aquaponics.Npc;
using Quantum.Utils;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    internal class EmployeeMoveAction : BaseEmployeeAction, INpcReachDestination
    {
        private readonly NpcMovement npcMovement;
        private readonly Vector3 targetDestination;
        private readonly Quaternion targetRotation;

        public EmployeeMoveAction(IOnlineEmployee _employee, JObject _params = null) : base(EEmployeeAction.Move, _params, _employee)
        {
            npcMovement = _employee.getNpcMovement();
            // Without parameters, the movement component is still fetched, but both targets keep
            // their field defaults.
            if (_params == null) return;
            targetDestination = _params.get<Vector3>("target_position", Vector3.zero);
            targetRotation = _params.get<Quaternion>("target_rotation", Quaternion.identity);
        }

        public override void startAction()
        {
            base.startAction();
            // An identity rotation is passed as null instead of as a rotation, so leaving
            // target_rotation out of the parameters sends no rotation.
            npcMovement.setDestination(targetDestination, this, targetRotation == Quaternion.identity ? (Quaternion?)null : targetRotation);
        }

        public void onNpcReachDestination()
        {
            employee.onActionDone(EEmployeeAction.Move);
        }
    }
}
