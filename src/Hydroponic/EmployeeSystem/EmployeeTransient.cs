/*
 * Holds the runtime state of one hired employee as keyed attributes on a Transient: position,
 * rotation, current action, active role, contract days, fired flag and farmer priorities. It also
 * keeps a private first-in, first-out queue of actions. Actions are appended with enqueueAction
 * and consumed in insertion order with getNextAction, while peekNextAction reads the head without
 * removing it. Priority getters fall back to defaults when nothing is stored.
 */
using Quantum.Core.Data.Transient;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    /// <summary>
    /// represent each employee in the store
    /// </summary>
    public class EmployeeTransient : Transient<EmployeeTransient>, IEmployeeTransient
    {
        /// <summary>
        /// Attribute keys. The string literals used below, such as "contractDays", "employeeName",
        /// "farmerPriorities" and "activePriorities", are also keys on this object.
        /// </summary>
        private const string POSITION = "position";
        private const string ROTATION = "rotation";
        private const string CURRENT_ACTION = "current_action";
        private const string ACTIVE_ROLE = "active_role";
        /// <summary>
        /// Same relation name as the shared manager queue, but stored on this employee, so the two
        /// lists are separate.
        /// </summary>
        private const string LIST_ACTION_QUEUE = "list_action_queue";
        private const string FIRED = "fired";

        protected override void setup()
        {
            base.setup();
            // Only these three keys are registered; active role, contract days, fired and the
            // priority lists are not.
            setMultiplayerAttributeKeys(new List<string>() {POSITION, ROTATION, CURRENT_ACTION});
        }

        public void setPosition(Vector3 _position)
        {
            setAttribute(POSITION, _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>(POSITION);
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute(ROTATION, _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>(ROTATION);
        }

        public void setCurrentAction(EEmployeeAction _action)
        {
            setAttribute(CURRENT_ACTION, _action);
        }

        public EEmployeeAction getCurrentAction()
        {
            return getAttribute<EEmployeeAction>(CURRENT_ACTION);
        }

        /// <summary>
        /// Creates a new EmployeeActionTransient through make(null, false) and appends it at the
        /// tail, so the newest action runs last.
        /// </summary>
        public void enqueueAction(EEmployeeAction _action, JObject _params)
        {
            IEmployeeActionTransient action = Transient<EmployeeActionTransient>.make(null, false);
            action.setAction(_action);
            action.setParams(_params);
            appendListRelation(LIST_ACTION_QUEUE, (ITransient)action);
        }

        /// <summary>
        /// Takes the head at index 0 and removes it from the list returned by getListRelation; an
        /// empty queue gives null.
        /// </summary>
        public IEmployeeActionTransient getNextAction()
        {
            var actions = getListRelation(LIST_ACTION_QUEUE);
            if (actions.Count > 0)
            {
                var action = (IEmployeeActionTransient)actions[0];
                actions.Remove((ITransient)action);
                return action;
            }
            return null;
        }

        /// <summary>
        /// Returns the same head getNextAction would take, but leaves it in place; returns null
        /// when the queue is empty.
        /// </summary>
        public IEmployeeActionTransient peekNextAction()
        {
            var actions = getListRelation(LIST_ACTION_QUEUE);
            if (actions.Count > 0)
            {
                return (IEmployeeActionTransient)actions[0];
            }
            return null;
        }

        /// <summary>
        /// Read-modify-write: with 10 stored days, addContractDays(5) stores 15, and a negative
        /// value shortens the contract.
        /// </summary>
        public void addContractDays(int _days)
        {
            setAttribute("contractDays", getContractDays() + _days);
        }

        public int getContractDays()
        {
            return getAttribute<int>("contractDays");
        }

        public void setActiveRole(EEmployeeWorkType _activeRole)
        {
            setAttribute(ACTIVE_ROLE, _activeRole);
        }

        public EEmployeeWorkType getActiveRole()
        {
            return getAttribute<EEmployeeWorkType>(ACTIVE_ROLE);
        }

        public int getFarmerStats(EEmployeeFarmerStats _farmerStat)
        {
            // The attribute key for each sub-stat comes from
            // EmployeeAttributeHelper.getAttributeKey.
            return getAttribute<int>(EmployeeAttributeHelper.getAttributeKey(_farmerStat));
        }

        public string getName()
        {
            return getAttribute<string>("employeeName");
        }
        
        public void setPrioritizeStats(List<EEmployeeFarmerStats> _stats)
        {
            setAttribute("farmerPriorities", _stats);
        }

        /// <summary>
        /// A missing or empty stored list is replaced by the getDefaultPrioritize result, and that
        /// default is not written back.
        /// </summary>
        public List<EEmployeeFarmerStats> getPrioritizeStats()
        {
            var farmerPriorities = getAttribute<List<EEmployeeFarmerStats>>("farmerPriorities");
            return farmerPriorities != null && farmerPriorities.Count > 0 ? farmerPriorities : EEmployeeFarmerStatsExtensions.getDefaultPrioritize(EEmployeeFarmerStats.None);
        }

        public void setActivePriorities(List<bool> _getEmployeeActivePriorities)
        {
            setAttribute("activePriorities", _getEmployeeActivePriorities);
        }

        /// <summary>
        /// Same fallback for the flags, using getDefaultActivePriorities.
        /// </summary>
        public List<bool> getActivePriorities()
        {
            var activePriorities = getAttribute<List<bool>>("activePriorities");
            return activePriorities != null && activePriorities.Count > 0 ? activePriorities : EEmployeeFarmerStatsExtensions.getDefaultActivePriorities(EEmployeeFarmerStats.None);
        }

        /// <summary>
        /// Only stores the flag; starting a Fired action is a separate step through the action
        /// factory.
        /// </summary>
        public void setFired(bool _fired)
        {
            setAttribute(FIRED, _fired);
        }

        public bool isFired()
        {
            return getAttribute<bool>(FIRED);
        }
    }
}
