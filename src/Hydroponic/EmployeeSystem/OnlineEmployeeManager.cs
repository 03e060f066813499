/*
 * Coordinates hired workers over Mirror: hire, fire and role changes go through commands that run
 * on the server, and every move or job becomes an action on the employee inventory. Each task is a
 * chain in which the first step starts at once and the rest are queued. When the inventory reports
 * a finished action, doNextAction starts the next queued one. With an empty queue the employee
 * either leaves (contract below zero or fired), takes a task from the listener, or strolls to a
 * nearby NavMesh point and idles. Priorities are read from and saved to player data, with defaults
 * when nothing is stored.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Player;
using Mirror;
using RENNOVIA.UI.Notification;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Utils;
using UnityEngine;
using UnityEngine.AI;

namespace Hydroponic.EmployeeSystem
{
    /// <summary>
    /// Registered with the inventory as its IEmployeeListener in OnStartServer.
    /// </summary>
    public class OnlineEmployeeManager : Quantum.Core.Objects.QuantumNetworkBehaviour, IEmployeeListener
    {
        [SerializeField]
        private EmployeeDatabase databaseEmployeeAsset;
        
        [SerializeField]
        private OnlineEmployeeInventory employeeInventory;
        
        [SerializeField]
        private Transform deployPoint;
        
        /// <summary>
        /// Interface view of databaseEmployeeAsset, set in onAwake; every later database lookup
        /// goes through it.
        /// </summary>
        private IDatabaseEmployee databaseEmployee;
        
        /// <summary>
        /// Task source set through setListener and null until then. While it is null,
        /// onEmployeeStartServer does nothing, start and progress callbacks are skipped, and no
        /// leave notification is shown.
        /// </summary>
        private IEmployeeManagerListener employeeManagerListener;

        #region Core
        protected override void onAwake()
        {
            base.onAwake();
            databaseEmployee = databaseEmployeeAsset;
            
        }
        
        /// <summary>
        /// Gives the inventory its database and this manager as listener. On a host, Mirror runs
        /// this before OnStartClient, so loadEmployees there sees a wired inventory.
        /// </summary>
        public override void OnStartServer()
        {
            base.OnStartServer();
            employeeInventory.setDatabaseEmployee(databaseEmployee);
            employeeInventory.setEmployeeListener(this);
        }
        
        /// <summary>
        /// Runs on every client, including the host. Only the host (isServer) restores saved
        /// employees, and only when EmployeeTransient holds stored data.
        /// </summary>
        public override void OnStartClient()
        {
            base.OnStartClient();
            registerSpawnablePrefabs();

            if (isServer && EmployeeTransient.isNotEmpty())
            {
                employeeInventory.loadEmployees();
            }
        }

        /// <summary>
        /// Registers each employee prefab with NetworkClient so Mirror can instantiate the
        /// employees the server spawns.
        /// </summary>
        private void registerSpawnablePrefabs()
        {
            foreach (var _prefab in databaseEmployee.getPrefabs())
            {
                NetworkClient.RegisterPrefab(_prefab);
            }
        }
        
        public void setListener(IEmployeeManagerListener _listener)
        {
            employeeManagerListener = _listener;
        }
        #endregion
        
        #region Movement

        /// <summary>
        /// Starts Idle at once through server_doAction rather than queueing it.
        /// </summary>
        private void server_setEmployeeIdle(IOnlineEmployee _employee)
        {
            employeeInventory.server_doAction(_employee, EEmployeeAction.Idle, new JObject());
        }

        /// <summary>
        /// Starts a Move immediately. server_enqueueMoveEmployee builds the same
        /// target_position/target_rotation parameters but puts the move at the back of the queue
        /// instead.
        /// </summary>
        private void server_moveEmployee(IOnlineEmployee _employee, 
            Vector3 _position, Quaternion _rotation)
        {
            JObject _params = new JObject 
            {
                {"target_position", JToken.FromObject(_position)}, 
                {"target_rotation", JToken.FromObject(_rotation)}
            };
            employeeInventory.server_doAction(_employee, EEmployeeAction.Move, _params);
        }
        
        public void server_enqueueMoveEmployee(IOnlineEmployee _employee, 
            Vector3 _position, Quaternion _rotation)
        {
            JObject _params = new JObject 
            {
                {"target_position", JToken.FromObject(_position)}, 
                {"target_rotation", JToken.FromObject(_rotation)}
            };
            employeeInventory.server_enqueueAction(_employee, EEmployeeAction.Move, _params);
        }
        #endregion
        
        #region Hire
        /// <summary>
        /// Any client may call this. Because requiresAuthority is false, the command body runs on
        /// the server without the caller owning this object.
        /// </summary>
        public void hireEmployee(int _persistentId, EEmployeeWorkType _defaultRole)
        {
            cmd_hireEmployee(_persistentId, _defaultRole);
        }
        
        [Command(requiresAuthority = false)]
        private void cmd_hireEmployee(int _persistentId, EEmployeeWorkType _defaultRole)
        {
            // Builds the new employee's record on the server. It appears at deployPoint with the
            // given role, and its priorities come from the data Seed.Player returns or from the
            // defaults, so lists saved for this id are reused on a rehire.
            var _employeeTransient = (IEmployeeTransient)databaseEmployee.createTransient<EmployeeTransient>(_persistentId, true);
            _employeeTransient.setPersistentId(_persistentId);
            _employeeTransient.setPosition(deployPoint.position);
            _employeeTransient.setRotation(deployPoint.rotation);
            _employeeTransient.setActiveRole(_defaultRole);
            _employeeTransient.setPrioritizeStats(getEmployeePrioritizeStats(_persistentId));
            _employeeTransient.setActivePriorities(getEmployeeActivePriorities(_persistentId));
            employeeInventory.add(_employeeTransient, true);
        }
        
        /// <summary>
        /// Same inventory query as isExistEmployee.
        /// </summary>
        public bool isEmployeeHired(int _persistentId)
        {
            return employeeInventory.server_isEmployeeExists(_persistentId);
        }

        public bool isExistEmployee(int _persistentId)
        {
            return employeeInventory.server_isEmployeeExists(_persistentId);
        }
        #endregion
        
        #region Fire
        /// <summary>
        /// Only sets the fired flag. The employee is removed later, when doNextAction finds its
        /// queue empty and isEmployeeQuitJob returns true.
        /// </summary>
        public void fireEmployee(int _persistentId, bool _fired)
        {
            cmd_fireEmployee(_persistentId, _fired);
        }

        [Command(requiresAuthority = false)]
        private void cmd_fireEmployee(int _persistentId, bool _fired)
        {
            employeeInventory.server_setEmployeeFired(_persistentId, _fired);
        }

        /// <summary>
        /// Queues a Fired action behind the employee's current actions; an id with no matching
        /// employee does nothing.
        /// </summary>
        private void server_enqueueFireEmployee(int _persistentId)
        {
            IOnlineEmployee _onlineEmployee = employeeInventory.server_getEmployeeByPersistent(_persistentId);
            if (_onlineEmployee != null)
            {
                employeeInventory.server_enqueueAction(_onlineEmployee, EEmployeeAction.Fired, new JObject());
            }
        }
        #endregion
        #region Actions

        /// <summary>
        /// Entry point when an employee starts on the server. If no listener is set yet, the
        /// employee is given no action at all.
        /// </summary>
        public void onEmployeeStartServer(IOnlineEmployee _onlineEmployee)
        {
            if (employeeManagerListener==null)
            {
                return;
            }
            
            checkNewTaskOrIdle(_onlineEmployee);
        }

        /// <summary>
        /// Relies on employeeManagerListener having been set. The listener returns true when it has
        /// given the employee a task; otherwise the employee strolls.
        /// </summary>
        private void checkNewTaskOrIdle(IOnlineEmployee _onlineEmployee)
        {
            bool _haveNewTask = employeeManagerListener.onEmployeeCheckTask(_onlineEmployee);
            if (!_haveNewTask)
            {
                server_commandEmployeeStroll(_onlineEmployee);
            }
        }

        public void onEmployeeDoneAction(IOnlineEmployee _onlineEmployee, EEmployeeAction _lastAction)
        {
            doNextAction(_onlineEmployee, _lastAction);
        }

        /// <summary>
        /// Core loop step. A queued action is started with its stored parameters. With an empty
        /// queue, a quitting employee is fired before any new task is sought; otherwise the
        /// employee gets a new task or strolls.
        /// </summary>
        private void doNextAction(IOnlineEmployee _onlineEmployee, EEmployeeAction _lastAction)
        {
            IEmployeeActionTransient _actionTransient = _onlineEmployee.getNextAction();
            if (_actionTransient==null)
            {
                if (isEmployeeQuitJob(_onlineEmployee))
                {
                    server_fireEmployee(_onlineEmployee);
                    return;
                }
                checkNewTaskOrIdle(_onlineEmployee);
            }
            else
            {
                EEmployeeAction _action = _actionTransient.getAction();
                JObject _params = _actionTransient.getParams();
                employeeInventory.server_doAction(_onlineEmployee, _action, _params);
            }
        }

        /// <summary>
        /// The leave notification shows only when the inventory reports the fire succeeded and a
        /// listener is set. The template is translated before {NAME} is replaced, so the
        /// translation lookup uses the fixed text.
        /// </summary>
        private void server_fireEmployee(IOnlineEmployee _onlineEmployee)
        {
            int _persistentId = _onlineEmployee.getData().getPersistentId();
            if (employeeInventory.server_fireEmployee(_onlineEmployee.getData()) && employeeManagerListener != null)
            {
                string _employeeName = databaseEmployee.getName(_persistentId);
                string _message = "{NAME} left the job.".translate().Replace("{NAME}", _employeeName);
                NotificationView.getInstance().showNotification(_message, true, true);
            }
        }

        private bool isEmployeeQuitJob(IOnlineEmployee _onlineEmployee)
        {
            // Contract days below zero end the job, not zero itself: at 0 the employee keeps
            // working, and at -1 it leaves once its queue is empty.
            return _onlineEmployee.getContractDays()<0 || _onlineEmployee.isFired();
        }

        public void onEmployeeProgressAction(IOnlineEmployee _onlineEmployee, EEmployeeAction _action, JObject _params)
        {
            employeeManagerListener?.onEmployeeProgressTask(_onlineEmployee, _action, _params);
        }

        /// <summary>
        /// A busy employee keeps its current queue; only an idle one is sent at once to look for
        /// work in the new role.
        /// </summary>
        public void onEmployeeChangeRole(IOnlineEmployee _employee)
        {
            if (employeeInventory.isEmployeeIdle(_employee))
            {
                checkNewTaskOrIdle(_employee);
            }
        }

        /// <summary>
        /// Nothing happens here; the fired flag is read in doNextAction once the queue runs empty.
        /// </summary>
        public void onEmployeeChangeFired(IOnlineEmployee _employee)
        {
        }

        /// <summary>
        /// Returns null when no NavMesh point lies within 1 unit of the target. Because the
        /// direction is spherical, the target can be up to _radius above or below the center. For
        /// example, straight up with radius 3 puts the target 3 units overhead, which on flat
        /// ground with the NavMesh at the employee's feet finds no hit.
        /// </summary>
        private Vector3? getRandomStrollPosition(Vector3 _center, float _radius)
        {
            // Tentukan arah acak pada lingkola atas/bawah, kiri/kanan, atau depan/belakang
            var direction = UnityEngine.Random.onUnitSphere;
            
            Vector3 targetPosition = _center + (direction * _radius);
            
            // Pastikan target berada pada NavMesh
            float maxDistanceToNavMesh = 1f; // Sesuaikan jarak yang diizinkan untuk mencari NavMesh
            NavMeshHit hit;
            if (NavMesh.SamplePosition(targetPosition, out hit, maxDistanceToNavMesh, NavMesh.AllAreas))
            {
                return hit.position;
            }

            // The default of Vector3? is null, which the caller sees as HasValue being false.
            return default;
        }

        /// <summary>
        /// On success the move starts now and Idle is queued after it. The employee idles at the
        /// new spot, and when Idle finishes, doNextAction runs the task-or-stroll check again. If
        /// sampling fails, the employee idles where it stands.
        /// </summary>
        public void server_commandEmployeeStroll(IOnlineEmployee _onlineEmployee)
        {
            Vector3 _center = _onlineEmployee.getTransform().position;
            float _radius = 3;
            var _nextPosition = getRandomStrollPosition(_center, _radius);
            if (_nextPosition.HasValue)
            {
                server_moveEmployee(_onlineEmployee, _nextPosition.Value, Quaternion.identity);
                employeeInventory.server_enqueueAction(_onlineEmployee, EEmployeeAction.Idle, new JObject());
            }
            else
            {
                server_setEmployeeIdle(_onlineEmployee);
            }
        }
        #endregion
        
         #region Command Task
        /// <summary>
        /// Takes the first match in the order of the inventory's idle list; null when no idle
        /// employee has that role.
        /// </summary>
        private IOnlineEmployee server_getFirstIdleEmployeeWithRole(EEmployeeWorkType _workType)
        {
            foreach (var _employee in employeeInventory.server_getIdleEmployees())
            {
                if (_employee.getActiveRole() == _workType)
                {
                    return _employee;
                }
            }

            return null;
        }

        public void changeActiveRole(int _persistentId, EEmployeeWorkType _activeWorkType)
        {
            cmd_changeActiveRole(_persistentId, _activeWorkType);
        }
        
        [Command(requiresAuthority = false)]
        private void cmd_changeActiveRole(int _persistentId, EEmployeeWorkType _activeWorkType)
        {
            employeeInventory.server_setActiveRole(_persistentId, _activeWorkType);
        }
        
        /// <summary>
        /// A passed employee is used whatever its role or state. Otherwise the first idle employee
        /// whose active role matches the action's work type is chosen. With no candidate, the task
        /// is dropped, not queued.
        /// </summary>
        public void commandTask(EEmployeeAction _action, JObject _params, IOnlineEmployee _employee)
        {
            var _workType = _action.getWorkType();
            var _choosedEmployee = _employee ?? server_getFirstIdleEmployeeWithRole(_workType);
            if (_choosedEmployee != null)
            {
                server_commandTask(_choosedEmployee, _action, _params);
            }
        }
        
        /// <summary>
        /// Only four actions are handled; any other action does nothing.
        /// target_position/target_rotation are read for every case but used only by BuildGrowbed,
        /// where the move starts now and the build is queued to run when the move finishes.
        /// </summary>
        private void server_commandTask(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            Vector3 _targetPosition = _params.get<Vector3>("target_position", Vector3.zero);
            Quaternion _targetRotation = _params.get<Quaternion>("target_rotation", Quaternion.identity);
            
            switch (_action)
            {
                case EEmployeeAction.BuildGrowbed:
                    employeeManagerListener?.onEmployeeStartTask(_employee, _action, _params);
                    server_moveEmployee(_employee, _targetPosition, _targetRotation);
                    employeeInventory.server_enqueueAction(_employee, EEmployeeAction.BuildGrowbed, _params);
                    break;
                case EEmployeeAction.DeploySeed:
                    server_commandDeploySeedTask(_employee,_action, _params);
                    break;
                case EEmployeeAction.RemoveInfectedCommodity:
                    server_commandRemoveInfectedCommodityTask(_employee,_action,_params);
                    break;
                case EEmployeeAction.HarvestCommodity:
                    server_commandHarvestCommodity(_employee,_action, _params);
                    break;
            }
        }

        private void server_commandDeploySeedTask(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            Vector3 _boxPosition = _params.get<Vector3>("box_position", Vector3.zero);
            Vector3 _growbedPosition = _params.get<Vector3>("growbed_position", Vector3.zero);
            // The offset is in world axes and does not turn with the growbed. Example: a growbed
            // at (10, 0, 5) gives a stand spot at (9.5, 0, 3.3), facing along (0.5, 0, 1.7) toward
            // the bed.
            Vector3 _offset = new Vector3(-0.5f, 0, -1.7f);
            Vector3 _deployPosition = _growbedPosition + _offset;
            var _deployRotation = Quaternion.LookRotation(_growbedPosition - _deployPosition);

            Vector3 _employeePosition = _employee.getTransform().position;
            employeeManagerListener?.onEmployeeStartTask(_employee, _action, _params);
            //take a box
            _boxPosition.y = _employeePosition.y;
            // Both targets take the employee's current height. The walk to the box starts now,
            // while TakeBox, the second move and DeploySeed are queued, all sharing the same
            // _params.
            server_moveEmployee(_employee,
                _boxPosition,
                Quaternion.identity);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.TakeBox,_params);
            
            //deploy
            _deployPosition.y = _employeePosition.y;
            // The facing comes from the offset alone, whose y is zero, so it stays level whatever
            // heights are involved.
            server_enqueueMoveEmployee(_employee,
                _deployPosition,
                _deployRotation);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.DeploySeed,_params);
        }

        public void server_enqueueRestEmployee(IOnlineEmployee _employee)
        {
            employeeInventory.server_enqueueAction(_employee, EEmployeeAction.Rest, new JObject());
        }

        /// <summary>
        /// Single-step variant: the employee walks to the same offset spot used for seeding, facing
        /// the bed, and then the queued RemoveInfectedCommodity runs.
        /// </summary>
        private void server_commandRemoveInfectedCommodityTask(IOnlineEmployee _employee,EEmployeeAction _action, JObject _params)
        {
            Vector3 _growbedPosition = _params.get<Vector3>("growbed_position", Vector3.zero);
            Vector3 _offset = new Vector3(-0.5f, 0, -1.7f);
            Vector3 _destroyPosition = _growbedPosition + _offset;
            var _destroyRotation = Quaternion.LookRotation(_growbedPosition - _destroyPosition);

            Vector3 _employeePosition = _employee.getTransform().position;
            employeeManagerListener?.onEmployeeStartTask(_employee, _action, _params);
            
            _destroyPosition.y = _employeePosition.y;
            server_moveEmployee(_employee,
                _destroyPosition,
                _destroyRotation);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.RemoveInfectedCommodity,_params);
        }

        /// <summary>
        /// Longest chain: box, TakeHarvestBox, harvest spot, HarvestCommodity, move_box_position,
        /// PutBox, then Rest; only this task ends with Rest. Any missing position key falls back to
        /// Vector3.zero.
        /// </summary>
        private void server_commandHarvestCommodity(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            Vector3 _boxPosition = _params.get<Vector3>("box_position", Vector3.zero);
            Vector3 _growbedPosition = _params.get<Vector3>("growbed_position", Vector3.zero);
            Vector3 _moveBoxPosition = _params.get<Vector3>("move_box_position", Vector3.zero);
            Quaternion _moveBoxRotation = _params.get<Quaternion>("move_box_rotation", Quaternion.identity);
            
            Vector3 _offset = new Vector3(-0.5f, 0, -1.7f);
            Vector3 _harvestPosition = _growbedPosition + _offset;
            var _harvestRotation = Quaternion.LookRotation(_growbedPosition - _harvestPosition);

            Vector3 _employeePosition = _employee.getTransform().position;
            employeeManagerListener?.onEmployeeStartTask(_employee, _action, _params);
            //take a box
            _boxPosition.y = _employeePosition.y;
            server_moveEmployee(_employee,
                _boxPosition,
                Quaternion.identity);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.TakeHarvestBox,_params);
            
            //harvest
            _harvestPosition.y = _employeePosition.y;
            server_enqueueMoveEmployee(_employee,
                _harvestPosition,
                _harvestRotation);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.HarvestCommodity,_params);
            
            //move box
            _moveBoxPosition.y = _employeePosition.y;
            // move_box_rotation is used as given, unlike the facing at the bed, which is computed
            // from the offset.
            server_enqueueMoveEmployee(_employee,
                _moveBoxPosition,
                _moveBoxRotation);
            employeeInventory.server_enqueueAction(_employee,EEmployeeAction.PutBox,_params);
            
            //rest
            server_enqueueRestEmployee(_employee);
        }
       #endregion
        
        #region Contract
        /// <summary>
        /// Pass-through so other server code can queue actions without reaching the inventory
        /// directly.
        /// </summary>
        public void server_enqueueAction(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            employeeInventory.server_enqueueAction(_employee,_action,_params);
        }

        public int getRemainingContract(int _persistentId)
        {
            return employeeInventory.server_getContractDays(_persistentId);
        }

        public void server_decreaseContractDays()
        {
            employeeInventory.server_decreaseContractDays();
        }
        
        /// <summary>
        /// Delegates to the inventory. Removal still happens per employee, through
        /// isEmployeeQuitJob, when each queue empties.
        /// </summary>
        public bool isAnyContractEnded()
        {
            return employeeInventory.isAnyContractEnded();
        }
        #endregion

        #region Prioritize

        /// <summary>
        /// Counts every item the inventory returns, whether idle or busy.
        /// </summary>
        public int getCountEmployee()
        {
            return employeeInventory.getItems().Count;
        }
        
        /// <summary>
        /// Saves to player data first, then updates the live employee through the inventory, so a
        /// later hire of this id reads the saved lists.
        /// </summary>
        public void setEmployeePrioritize(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities)
        {
            Seed.Player.toHFS().setEmployeePrioritizeStats(_employeePersistentId, _employeePrioritizeStats, _activePriorities);
            server_updatePrioritize(_employeePersistentId, _employeePrioritizeStats, _activePriorities);
        }

        private void server_updatePrioritize(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities)
        {
            employeeInventory.server_updatePrioritize(_employeePersistentId, _employeePrioritizeStats, _activePriorities);
        }

        /// <summary>
        /// Null or empty stored lists fall back to the defaults from EEmployeeFarmerStats.None. The
        /// two lists are looked up separately, so one can be defaulted while the other comes from
        /// saved data.
        /// </summary>
        public List<EEmployeeFarmerStats> getEmployeePrioritizeStats(int _employeePersistentId)
        {
            var _employeePrioritizeStats = Seed.Player.toHFS().getEmployeePrioritizeStats(_employeePersistentId);
            if (_employeePrioritizeStats==null || _employeePrioritizeStats.Count <= 0)
            {
                _employeePrioritizeStats = EEmployeeFarmerStats.None.getDefaultPrioritize();
            }
            return _employeePrioritizeStats;
        }

        public List<bool> getEmployeeActivePriorities(int _employeePersistentId)
        {
            var _activePriorities = Seed.Player.toHFS().getEmployeeActivePriorities(_employeePersistentId);
            if (_activePriorities==null || _activePriorities.Count <= 0)
            {
                _activePriorities = EEmployeeFarmerStats.None.getDefaultActivePriorities();
            }
            return _activePriorities;
        }
        #endregion
    }
}
