/*
 * Employee as a network behaviour: takes its transient data on the server, runs actions with JSON
 * parameters, plays animations through rpc-prefixed calls, and reports through a single set
 * listener.
 */
using Aquaponics.Character;
using Aquaponics.Npc;
using Hydroponic.EmployeeSystem;
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using System.Collections.Generic;
using UnityEngine.AI;

namespace Hydroponic.EmployeeSystem
{
    public interface IOnlineEmployee : IQuantumNetworkBehaviour
    {
        void setEmployeeListener(IEmployeeListener _employeeListener);
        /// <summary>
        /// The server_ prefix marks this as the server-side setter of the employee's data.
        /// </summary>
        void server_setData(IEmployeeTransient _employeeTransient);
        IEmployeeTransient getData();
        int getId();

        EEmployeeWorkType getActiveRole();

        /// <summary>
        /// Animation start and stop are separate calls, each naming the action.
        /// </summary>
        void rpc_startActionAnimation(EEmployeeAction _action);

        void rpc_stopActionAnimation(EEmployeeAction _action);

        NpcMovement getNpcMovement();
        ICharacter getCharacter();
        
        void onActionDone(EEmployeeAction _action);

        /// <summary>
        /// Actions run with the same JObject parameter shape used in the action queue.
        /// </summary>
        void doAction(EEmployeeAction _action, JObject _params);

        /// <summary>
        /// May return null.
        /// </summary>
        IEmployeeActionTransient? getNextAction();

        void notifyProgressAction(EEmployeeAction _action, JObject _params);

        /// <summary>
        /// Returns a float work time for the given farmer stat.
        /// </summary>
        float getFarmerWorkTime(EEmployeeFarmerStats _farmerStats);

        int getContractDays();

        List<EEmployeeFarmerStats> getPrioritizeTask();

        List<bool> getActivePriorities();
        
        bool isFired();
    }
}
