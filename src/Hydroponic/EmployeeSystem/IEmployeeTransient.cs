/*
 * One employee's transient state: placement, current action, an action queue, contract days,
 * active role, farmer stats and priorities, name, and a fired flag.
 */
using Hydroponic.EmployeeSystem;
using RENNOVIA.InventoryView;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using System.Collections.Generic;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public interface IEmployeeTransient : ITransient
    {
        void setPosition(Vector3 _deployPointPosition);

        Vector3 getPosition();

        void setRotation(Quaternion _deployPointRotation);

        Quaternion getRotation();

        void setCurrentAction(EEmployeeAction _action);

        EEmployeeAction getCurrentAction();

        /// <summary>
        /// Actions go into the queue with their JSON parameters; the two getters below read from
        /// it.
        /// </summary>
        void enqueueAction(EEmployeeAction _action, JObject _params);

        /// <summary>
        /// Both getNextAction and peekNextAction may return null.
        /// </summary>
        IEmployeeActionTransient? getNextAction();

        IEmployeeActionTransient? peekNextAction();

        /// <summary>
        /// Takes a number of days to add; the running total is read back through getContractDays.
        /// </summary>
        void addContractDays(int _days);

        int getContractDays();

        void setActiveRole(EEmployeeWorkType _activeRole);

        EEmployeeWorkType getActiveRole();
        
        /// <summary>
        /// Returns an int value for the requested farmer stat.
        /// </summary>
        int getFarmerStats(EEmployeeFarmerStats _farmerStat);

        string getName();

        /// <summary>
        /// Priorities and their active flags are two separate lists set by separate calls.
        /// </summary>
        void setPrioritizeStats(List<EEmployeeFarmerStats> _stats);

        List<EEmployeeFarmerStats> getPrioritizeStats();

        void setActivePriorities(List<bool> _getEmployeeActivePriorities);

        List<bool> getActivePriorities();

        void setFired(bool _fired);

        bool isFired();
    }
}
