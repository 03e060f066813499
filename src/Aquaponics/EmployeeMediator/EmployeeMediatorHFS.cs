/*
 * Coordinates employees with the farm systems on the server. OnStartServer finds the employee
 * manager, construction system, growbed mediator, box manager and farm store, and registers for
 * their callbacks. When an employee asks for work, the farmer's priority list is searched, the
 * chosen growbed or box is claimed through the employee's net identity, and commandTask is issued
 * with a JObject of ids and positions. As the manager runs each step, onEmployeeProgressTask
 * passes it to a handler. The handler moves boxes, plants, harvests, cleans or builds, releases
 * the growbed and reports onActionDone. New construction items and deployed harvest boxes also
 * become employee work.
 */
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Character;
using Aquaponics.Commodity;
using Aquaponics.ConstructionSystem;
using Aquaponics.CurveMover;
using Aquaponics.FarmStore;
using Aquaponics.InteractableGrowbed;
using Aquaponics.PlayerGrowbed;
using Hydroponic.EmployeeSystem;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum;
using Quantum.Core.Objects;
using Quantum.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.EmployeeMediator
{
    public class EmployeeMediatorHFS : QuantumNetworkBehaviour, IEmployeeManagerListener, IConstructionSystemListener
    {
        /// <summary>
        /// Template whose local position and rotation set how a carried box sits in the hand. It is
        /// instantiated under the hand point only to read its transform, then destroyed.
        /// </summary>
        [SerializeField] private GameObject boxContainerPoint;
        [SerializeField] private DatabaseCommodity databaseCommodity;

        private OnlineEmployeeManager employeeManager;
        private ConstructionSystemManager constructionSystem;
        private PlayerGrowbedMediator playerGrowbedMediator;
        private BoxManager boxManager;
        private FarmStoreMediator farmStoreMediator;

        /// <summary>
        /// True while checkNewEmployeeTask runs and until the end of that frame. During that time,
        /// onEmployeeCheckTask rejects every employee, so only one task search is in progress at
        /// once.
        /// </summary>
        private bool checkingTask = false;

        #region Initialization And Setup
        /// <summary>
        /// Resolves every collaborator up front so listener registration and the OnBoxDeployed
        /// subscription are in place before any employee callback arrives. The getters are lazy, so
        /// later calls reuse the cached references.
        /// </summary>
        public override void OnStartServer()
        {
            base.OnStartServer();
            getEmployeeManager();
            getConstructionSystem();
            getPlayerGrowbedMediator();
            getBoxManager();
            getFarmStoreMediator();
        }

        /// <summary>
        /// Lazy lookup that registers this object as listener only on the first successful
        /// assignment. The scene must contain an OnlineEmployeeManager, because setListener is
        /// called on the lookup result.
        /// </summary>
        private OnlineEmployeeManager getEmployeeManager()
        {
            if (employeeManager == null)
            {
                employeeManager = FindObjectOfType<OnlineEmployeeManager>();
                employeeManager.setListener(this);
            }
            return employeeManager;
        }

        private ConstructionSystemManager getConstructionSystem()
        {
            if (constructionSystem == null)
            {
                constructionSystem = FindObjectOfType<ConstructionSystemManager>();
                // Registration happens inside the null check, so repeated getter calls add the
                // listener only once.
                constructionSystem.addListener(this);
            }
            return constructionSystem;
        }

        private PlayerGrowbedMediator getPlayerGrowbedMediator()
        {
            if (playerGrowbedMediator == null)
            {
                playerGrowbedMediator = FindObjectOfType<PlayerGrowbedMediator>();
            }
            return playerGrowbedMediator;
        }

        private BoxManager getBoxManager()
        {
            if (boxManager == null)
            {
                boxManager = FindObjectOfType<BoxManager>();
                // The event handler is attached only when the reference is first found, which
                // avoids duplicate subscriptions.
                boxManager.OnBoxDeployed += BoxManager_onBoxDeployed;
            }
            return boxManager;
        }

        private FarmStoreMediator getFarmStoreMediator()
        {
            if (farmStoreMediator == null)
            {
                farmStoreMediator = FindObjectOfType<FarmStoreMediator>();
            }
            return farmStoreMediator;
        }
        #endregion

        #region Employee Perform Task

        /// <summary>
        /// Called as an employee performs a queued step. Ids read from params default to -1 when
        /// missing, and actions without a case here are ignored. Most handlers report completion
        /// themselves. TakeBox reports through the callback below, and TakeHarvestBox reports from
        /// BoxManager_onBoxDeployed.
        /// </summary>
        public void onEmployeeProgressTask(IOnlineEmployee _onlineEmployee, EEmployeeAction _action, JObject _params)
        {
            switch (_action)
            {
                case EEmployeeAction.BuildGrowbed:
                    int growbedId = _params.get("growbed_id", -1);
                    buildGrowbed(_onlineEmployee, growbedId);
                    break;
                case EEmployeeAction.TakeBox:
                    int boxId = _params.get("box_id", -1);
                    // Completion is reported only after the box has finished its flight into the
                    // employee's hands.
                    takeBox(_onlineEmployee, boxId, () =>
                    {
                        _onlineEmployee.onActionDone(EEmployeeAction.TakeBox);
                    });
                    break;
                case EEmployeeAction.TakeHarvestBox:
                    // No onActionDone here; the spawned harvest box comes back through
                    // BoxManager_onBoxDeployed, which picks it up and reports TakeHarvestBox done.
                    takeHarvestBox(_onlineEmployee);
                    break;
                case EEmployeeAction.PutBox:
                    putBox(_onlineEmployee, _params);
                    break;
                case EEmployeeAction.DeploySeed:
                    int growbedDeployId = _params.get("growbed_id", -1);
                    deploySeed(_onlineEmployee, growbedDeployId);
                    break;
                case EEmployeeAction.RemoveInfectedCommodity:
                    int growbedMaintainId = _params.get("growbed_id", -1);
                    removeInfectedCommodity(_onlineEmployee, growbedMaintainId);
                    break;
                case EEmployeeAction.HarvestCommodity:
                    int growbedHarvestId = _params.get("growbed_id", -1);
                    harvestCommodity(_onlineEmployee, growbedHarvestId);
                    break;
            }
        }

        /// <summary>
        /// If the construction item still exists, the next part is attached and this method reports
        /// nothing. If the item is gone, the employee is queued to rest and the step is closed so
        /// the employee is not left waiting.
        /// </summary>
        private void buildGrowbed(IOnlineEmployee _onlineEmployee, int _objectId)
        {
            ConstructionSystemManager gridManager = getConstructionSystem();

            if (gridManager.server_isItemExists(_objectId))
            {
                gridManager.autoAttachNextPart(_objectId);
            }
            else
            {
                getEmployeeManager().server_enqueueRestEmployee(_onlineEmployee);
                _onlineEmployee.onActionDone(EEmployeeAction.BuildGrowbed);
            }
        }

        private void takeHarvestBox(IOnlineEmployee _onlineEmployee)
        {
            BoxManager _boxManager = getBoxManager();

            Vector3 deployPosition = getFarmStoreMediator().getNewHarvestBoxPosition();
            // Reads the farmStoreMediator field directly. This relies on getFarmStoreMediator on
            // the previous line having filled it.
            int _persistentId = farmStoreMediator.getHarvestBoxPersistentId();

            // The employee's net identity travels with the deploy request, and
            // BoxManager_onBoxDeployed uses it to hand the new box to this employee.
            _boxManager.cmd_deployHarvestBox(deployPosition, _persistentId, -1, ECommodityType.None, _onlineEmployee.getNetIdentity());
        }

        /// <summary>
        /// Flies a box from where it stands into the employee's hands. The collider is turned off
        /// for the flight and stays off while carried; putBox turns it back on. The moving flag is
        /// set for the flight only.
        /// </summary>
        private void takeBox(IOnlineEmployee _onlineEmployee, int _boxId, System.Action _onCompleteTakeBox)
        {
            BoxManager _boxManager = getBoxManager();
            BoxObject _boxObject = _boxManager.getBoxWithId(_boxId);

            _boxObject.setColliderEnabled(false);
            _boxObject.setMoving(true);

            Transform _boxTransform = _boxObject.getTransform();
            Transform _employeeTransform = _onlineEmployee.getTransform();

            // Target is one unit above the employee and 0.3 units ahead. For example, an employee
            // at (2,0,5) facing +z gives (2,1,5.3).
            Vector3 targetPosition = _employeeTransform.position + Vector3.up * 1 + _employeeTransform.transform.forward * 0.3f;

            ObjectCurveMover.curveMovement(_boxTransform, targetPosition, 0.5f, 0.3f, () =>
            {
                // Attaching to the hand happens only once the flight ends, so the curve mover
                // works on the box's world position until then.
                repositionBoxObject(_onlineEmployee, _boxObject);
                _boxObject.setMoving(false);
                _onCompleteTakeBox?.Invoke();
            });
        }

        /// <summary>
        /// Hands the box object to the character's left hand with the two-handed carry animation,
        /// then copies the local pose of a temporary template instance. The local values apply
        /// relative to the box's parent as set by carryingObject.
        /// </summary>
        private void repositionBoxObject(IOnlineEmployee _employee, IBoxObject _boxObject)
        {
            Transform _boxTransform = _boxObject.getTransform();
            _employee.getCharacter().carryingObject(_boxObject.getGameObject(), EEquipmentPoint.LeftHand, EAnimationParameter.CarryTwoHand, false);

            Transform characterPoint = _employee.getCharacter().getCharacterPointTransform(EEquipmentPoint.LeftHand);
            GameObject boxPoint = Instantiate(boxContainerPoint, characterPoint);
            _boxTransform.localPosition = boxPoint.transform.localPosition;
            _boxTransform.localRotation = boxPoint.transform.localRotation;
            // The instance existed only to supply a local pose and is removed at once.
            Destroy(boxPoint);
        }

        /// <summary>
        /// Drops the carried box at a spot chosen by box type. Seed boxes go to a random seed-box
        /// spot for their commodity. Harvest boxes use put_box_position and put_box_rotation from
        /// the task params, falling back to the employee's position and identity rotation. Other
        /// boxes land one unit ahead with the employee's rotation. With no box in hand, carrying is
        /// reset and the step completes at once.
        /// </summary>
        private void putBox(IOnlineEmployee _employee, JObject _params)
        {
            BoxObject _boxObject = getBoxObjectOnEmployee(_employee);
            if (_boxObject != null)
            {
                BoxTransient _boxTransient = _boxObject.getTransient();
                PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
                Vector3 _position;
                Quaternion _rotation = _employee.getTransform().rotation;

                if (_boxTransient.getBoxType() == EBoxType.Seed) { _position = _playerGrowbedMediator.getRandomDeploySeedBoxPosition(_boxTransient.getCommodityType()); }
                else if (_boxTransient.getBoxType() == EBoxType.Harvest) 
                {
                    _position = _params.get("put_box_position", _employee.getTransform().position);
                    _rotation = _params.get("put_box_rotation", Quaternion.identity);
                }
                else { _position = _employee.getTransform().position + _employee.getTransform().forward * 1; }

                _boxObject.setMoving(true);

                Transform _boxTransform = _boxObject.transform;
                // Detaching the box from the hand before resetCarrying lets it fly in world space,
                // independent of the character.
                _boxTransform.SetParent(null);
                _employee.getCharacter().resetCarrying();

                // After landing, the box is collidable and unowned again. An empty box is removed;
                // otherwise its stored transient pose is updated to where it actually landed.
                ObjectCurveMover.curveMovement(_boxTransform, _position, _rotation, 0.5f, 0.35f, () =>
                {
                    _boxObject.setColliderEnabled(true);
                    _boxObject.cmdSetOwner(null);

                    if (_boxObject.getTransient().getSubItems().Count <= 0)
                    {
                        boxManager.cmd_removeBox(_boxObject.getId());
                    }
                    else
                    {
                        boxManager.cmd_updatePositionRotationBoxTransient(_boxObject.getId(), _boxTransform.position, _boxTransform.rotation);
                    }

                    _boxObject.setMoving(false);
                    _employee.onActionDone(EEmployeeAction.PutBox);
                });
            }
            else
            {
                _employee.getCharacter().resetCarrying();
                _employee.onActionDone(EEmployeeAction.PutBox);
            }
        }

        /// <summary>
        /// Planting duration comes from the employee's Planting stat. If no box is carried, the
        /// task is abandoned: the growbed owner is cleared, the employee is queued to rest and the
        /// step is closed.
        /// </summary>
        private void deploySeed(IOnlineEmployee _onlineEmployee, int _growbedId)
        {
            BoxObject _boxObject = getBoxObjectOnEmployee(_onlineEmployee);
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
            float _deployTime = _onlineEmployee.getFarmerWorkTime(EEmployeeFarmerStats.Planting);

            if (_boxObject != null)
            {
                _playerGrowbedMediator.deployCommoditiesFromBox(_boxObject, _growbedId, _deployTime, () =>
                {
                    // The box id is captured at call time, and the box is looked up again after
                    // planting to see how many sub-items remain.
                    onCompleteDeploySeed(_onlineEmployee, _boxObject.getId(), _growbedId);
                });
            }
            else
            {
                _onlineEmployee.getCharacter().resetCarrying();
                _playerGrowbedMediator.setGrowbedOwner(_growbedId, null);
                getEmployeeManager().server_enqueueRestEmployee(_onlineEmployee);
                _onlineEmployee.onActionDone(EEmployeeAction.DeploySeed);
            }
        }

        /// <summary>
        /// Runs after seeds are placed. If the box still holds items, three steps are queued in
        /// order: move near the seed-box area, then PutBox, then rest. An empty box is dropped from
        /// the hand and removed instead. In both cases the growbed is released and DeploySeed is
        /// closed.
        /// </summary>
        private void onCompleteDeploySeed(IOnlineEmployee _onlineEmployee, int _boxId, int _growbedId)
        {
            BoxManager _boxManager = getBoxManager();
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
            BoxTransient _boxTransient = _boxManager.getBoxWithId(_boxId).getTransient();
            OnlineEmployeeManager _employeeManager = getEmployeeManager();
            if (_boxTransient.getSubItems().Count > 0)
            {
                Vector3 _movePosition = _playerGrowbedMediator.getRandomDeploySeedBoxPosition(_boxTransient.getCommodityType());
                // Shifts the stand point one unit along world +z; for example, (4,0,7) becomes
                // (4,0,8). putBox picks its own random seed-box spot again, so the drop point can
                // differ from this one.
                _movePosition += Vector3.forward * 1;
                _employeeManager.server_enqueueMoveEmployee(_onlineEmployee, _movePosition, Quaternion.identity);
                // Empty params are enough here because the seed-box branch of putBox does not read
                // params.
                _employeeManager.server_enqueueAction(_onlineEmployee, EEmployeeAction.PutBox, new JObject());
                _employeeManager.server_enqueueRestEmployee(_onlineEmployee);
            }
            else
            {
                _onlineEmployee.getCharacter().resetCarrying();
                _boxManager.cmd_removeBox(_boxId);
                _employeeManager.server_enqueueRestEmployee(_onlineEmployee);
            }

            _playerGrowbedMediator.setGrowbedOwner(_growbedId, null);
            _onlineEmployee.onActionDone(EEmployeeAction.DeploySeed);
        }

        /// <summary>
        /// Returns null when nothing is carried or when the carried object has no BoxObject
        /// component.
        /// </summary>
        private BoxObject getBoxObjectOnEmployee(IOnlineEmployee _onlineEmployee)
        {
            GameObject _carryingGameObject = _onlineEmployee.getCharacter().getCarryingEquipment();

            if (_carryingGameObject != null)
            {
                return _carryingGameObject.GetComponent<BoxObject>();
            }

            return null;
        }

        /// <summary>
        /// Cleaning time comes from the Maintenance stat. When removal finishes, the employee is
        /// queued to rest, the step is closed and the growbed is released.
        /// </summary>
        private void removeInfectedCommodity(IOnlineEmployee _onlineEmployee, int _growbedId)
        {
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
            float _workTime = _onlineEmployee.getFarmerWorkTime(EEmployeeFarmerStats.Maintenance);

            _playerGrowbedMediator.removeInfectedCommodities(_growbedId, _workTime, () =>
            {
                getEmployeeManager().server_enqueueRestEmployee(_onlineEmployee);
                _onlineEmployee.onActionDone(EEmployeeAction.RemoveInfectedCommodity);
                _playerGrowbedMediator.setGrowbedOwner(_growbedId, null);
            });
        }

        /// <summary>
        /// The harvest box must already be in hand, fetched by an earlier TakeHarvestBox step.
        /// Without it, the employee rests and the step closes. On success, the callback releases
        /// the growbed but queues no rest here.
        /// </summary>
        private void harvestCommodity(IOnlineEmployee _onlineEmployee, int _growbedId)
        {
            BoxObject _boxObject = getBoxObjectOnEmployee(_onlineEmployee);
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
            float _harvestTime = _onlineEmployee.getFarmerWorkTime(EEmployeeFarmerStats.Harvest);
            OnlineEmployeeManager _employeeManager = getEmployeeManager();

            if (_boxObject == null)
            {
                _employeeManager.server_enqueueRestEmployee(_onlineEmployee);
                _onlineEmployee.getCharacter().resetCarrying();
                _onlineEmployee.onActionDone(EEmployeeAction.HarvestCommodity);
                return;
            }

            _playerGrowbedMediator.harvestSameTypeCommodities(_growbedId, _boxObject, _harvestTime, () =>
            {
                _onlineEmployee.onActionDone(EEmployeeAction.HarvestCommodity);
                _playerGrowbedMediator.setGrowbedOwner(_growbedId, null);
            });
        }

        #endregion

        #region Check New Task

        /// <summary>
        /// Called when a commanded task begins. It claims the box and growbed again by id through
        /// the managers, matching the claims made when the task was issued. Other actions claim
        /// nothing here.
        /// </summary>
        public void onEmployeeStartTask(IOnlineEmployee _employee, EEmployeeAction _action, JObject _params)
        {
            switch (_action)
            {
                case EEmployeeAction.DeploySeed:
                    int _boxId = _params.get("box_id", -1);
                    setBoxOwner(_employee, _boxId);
                    int _growbedId = _params.get("growbed_id", -1);
                    setGrowbedOwner(_employee, _growbedId);
                    break;
                case EEmployeeAction.RemoveInfectedCommodity:
                    int _growbedId2 = _params.get("growbed_id", -1);
                    setGrowbedOwner(_employee, _growbedId2);
                    break;
                case EEmployeeAction.HarvestCommodity:
                    int _growbedId3 = _params.get("growbed_id", -1);
                    setGrowbedOwner(_employee, _growbedId3);
                    break;
            }
        }

        /// <summary>
        /// False means another search is running, so the caller may retry. True only means a search
        /// was started, not that a task was found.
        /// </summary>
        public bool onEmployeeCheckTask(IOnlineEmployee _employee)
        {
            if(checkingTask)
                return false;

            StartCoroutine(checkNewEmployeeTask(_employee));
            return true;
        }

        /// <summary>
        /// Only farmers search. The two lists are parallel: entry i of the active flags enables
        /// stat i. For example, stats [Harvest, Planting, Maintenance] with flags [false, true,
        /// true] skip Harvest and try Planting first. The first stat that commands a task ends the
        /// loop. If none does, or the role is not Farmer, the employee strolls.
        /// </summary>
        private IEnumerator checkNewEmployeeTask(IOnlineEmployee _employee)
        {
            checkingTask = true;
            bool checkTask = false;
            EEmployeeWorkType _employeeRole = _employee.getActiveRole();
            OnlineEmployeeManager _employeeManager = getEmployeeManager();
            if (_employeeRole == EEmployeeWorkType.Farmer)
            {
                List<EEmployeeFarmerStats> _prioritizeStats = _employee.getPrioritizeTask();
                List<bool> _activePriorities = _employee.getActivePriorities();

                for (int i = 0; i < _prioritizeStats.Count; i++)
                {
                    var stat = _prioritizeStats[i];
                    bool _active = _activePriorities[i];
                    if (_active && tryCheckNewTask(stat, _employee))
                    {
                        checkTask = true;
                        break;
                    }
                }
            }

            if (!checkTask)
            {
                _employeeManager.server_commandEmployeeStroll(_employee);
            }
            // The search itself runs within one frame; the wait only delays clearing the guard to
            // the end of the frame.
            yield return new WaitForEndOfFrame();
            checkingTask = false;
        }

        /// <summary>
        /// Returns true only when a task was actually commanded. Stats without a case return false,
        /// so the search moves on to the next priority.
        /// </summary>
        public bool tryCheckNewTask(EEmployeeFarmerStats _stat, IOnlineEmployee _employee)
        {
            switch (_stat)
            {
                case EEmployeeFarmerStats.Maintenance:
                    return tryCheckAnyCommoditySick(_employee);
                case EEmployeeFarmerStats.Planting:
                    return tryCheckNewDeploySeedTask(_employee);
                case EEmployeeFarmerStats.Harvest:
                    return tryCheckNewHarvestGrowbedTask(_employee);
            }

            return false;
        }
        #endregion

        #region Handle Check New Employee Task
        /// <summary>
        /// Picks a growbed with harvestable produce from the mediator and commands a harvest on it.
        /// Returns false when none is offered.
        /// </summary>
        private bool tryCheckNewHarvestGrowbedTask(IOnlineEmployee _employee)
        {
            IInteractableGrowbed _growbed = getPlayerGrowbedMediator().getAvailableGrowbedWithHarvestable();

            if (_growbed != null)
            {
                commandEmployeeToHarvest(_growbed, _employee);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for maintenance: a growbed holding a sick commodity gets a
        /// RemoveInfectedCommodity task.
        /// </summary>
        private bool tryCheckAnyCommoditySick(IOnlineEmployee _employee)
        {
            IInteractableGrowbed _growbedWithSickCommodity = getPlayerGrowbedMediator().getAvailableGrowbedWithSickCommodity();

            if (_growbedWithSickCommodity != null)
            {
                commandEmployeeToRemoveInfectedCommodity(_growbedWithSickCommodity, _employee);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Claims the growbed for this employee before issuing the task, so ownership is set by the
        /// time the manager starts it.
        /// </summary>
        private void commandEmployeeToRemoveInfectedCommodity(IInteractableGrowbed _growbed, IOnlineEmployee _employee)
        {
            Transform _growbedTransform = _growbed.getTransform();
            var _action = EEmployeeAction.RemoveInfectedCommodity;
            var _params = new JObject()
            {
                {"growbed_position", JToken.FromObject(_growbedTransform.position)},
                {"growbed_id", _growbed.getTransient().getId()}
            };

            _growbed.cmd_setOwner(_employee.getNetIdentity());

            getEmployeeManager().commandTask(_action, _params, _employee);
        }

        /// <summary>
        /// Builds the harvest trip. box_position is the move spot nearest the new harvest-box spawn
        /// point. put_box_position and put_box_rotation come from a random put transform, which
        /// putBox later reads. move_box_position is the move spot nearest that put point, with a
        /// rotation facing the put point.
        /// </summary>
        private void commandEmployeeToHarvest(IInteractableGrowbed _growbed, IOnlineEmployee _employee)
        {
            FarmStoreMediator _farmStoreMediator = getFarmStoreMediator();

            Vector3 boxPosition = _farmStoreMediator.getNewHarvestBoxPosition();
            boxPosition = _farmStoreMediator.getNearestMoveBoxPosition(boxPosition);

            Transform _growbedTransform = _growbed.getTransform();
            Transform _putHarvestBoxPosition = _farmStoreMediator.getRandomPutHarvestBoxTransform();

            var _action = EEmployeeAction.HarvestCommodity;

            Vector3 _putBoxPosition = _putHarvestBoxPosition.position;
            Quaternion _putBoxRotation = _putHarvestBoxPosition.rotation;

            var _moveHarvestBoxPosition = _farmStoreMediator.getNearestMoveBoxPosition(_putBoxPosition);

            // Both points are flattened to the employee's height so the facing stays horizontal.
            // For example, put (5,0.8,3) and move (5,0,1) with the employee at y=0 give direction
            // (0,0,2), facing +z.
            Vector3 _dir = _putBoxPosition; _dir.y = _employee.getTransform().position.y;
            Vector3 _fromDir = _moveHarvestBoxPosition; _fromDir.y = _employee.getTransform().position.y;
            var _moveHarvestBoxRot = Quaternion.LookRotation(_dir - _fromDir);

            var _params = new JObject()
            {
                {"put_box_position", JToken.FromObject(_putBoxPosition)},
                {"put_box_rotation", JToken.FromObject(_putBoxRotation)},
                {"box_position", JToken.FromObject(boxPosition)},
                {"move_box_position", JToken.FromObject(_moveHarvestBoxPosition)},
                {"move_box_rotation", JToken.FromObject(_moveHarvestBoxRot)},
                {"growbed_position", JToken.FromObject(_growbedTransform.position)},
                {"growbed_id", _growbed.getTransient().getId()}
            };

            _growbed.cmd_setOwner(_employee.getNetIdentity());
            getEmployeeManager().commandTask(_action, _params, _employee);
        }

        /// <summary>
        /// Tries plant growbeds first and falls back to fish. The fallback runs when there is no
        /// empty plant growbed or no plant seed box, so a growbed alone is not enough. Returns
        /// false unless a complete growbed and box pair is found and commandEmployeeToDeploySeed
        /// accepts it.
        /// </summary>
        private bool tryCheckNewDeploySeedTask(IOnlineEmployee _employee)
        {
            BoxManager _boxManager = getBoxManager();
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();

            BoxObject _seedBox = null;
            IInteractableGrowbed _growbedWithEmptyStorage;

            _growbedWithEmptyStorage = _playerGrowbedMediator.getAvailableGrowbedWithEmptyStorage(ECommodityType.Plant);
            if (_growbedWithEmptyStorage != null)
            {
                _seedBox = _boxManager.getAvailableBox(EBoxType.Seed, ECommodityType.Plant);
            }

            if (_growbedWithEmptyStorage == null || _seedBox == null)
            {
                _growbedWithEmptyStorage = _playerGrowbedMediator.getAvailableGrowbedWithEmptyStorage(ECommodityType.Fish);
                if (_growbedWithEmptyStorage != null)
                {
                    _seedBox = _boxManager.getAvailableBox(EBoxType.Seed, ECommodityType.Fish);
                }
            }

            if (_growbedWithEmptyStorage == null || _seedBox == null)
            {
                return false;
            }

            return commandEmployeeToDeploySeed(_growbedWithEmptyStorage, _seedBox, _employee);
        }

        /// <summary>
        /// Ignores ids with no box, such as the -1 default.
        /// </summary>
        private void setBoxOwner(IOnlineEmployee _employee, int _boxId)
        {
            BoxObject _boxObject = getBoxManager().getBoxWithId(_boxId);
            if (_boxObject != null)
            {
                _boxObject.cmdSetOwner(_employee.getNetIdentity());
            }
        }

        private void setGrowbedOwner(IOnlineEmployee _employee, int _growbedId)
        {
            PlayerGrowbedMediator _playerGrowbedMediator = getPlayerGrowbedMediator();
            _playerGrowbedMediator.setGrowbedOwner(_growbedId, _employee.getNetIdentity());
        }

        #endregion

        #region Handle Construction System events
        /// <summary>
        /// Turns each new construction item into a BuildGrowbed task. A null employee is passed, so
        /// no particular employee is chosen here. growbed_id is the construction item's data id,
        /// which buildGrowbed later checks with server_isItemExists.
        /// </summary>
        public void notifyNewConstructionItem(IConstructionItem _constructionItem)
        {
            Transform _transform = _constructionItem.getTransform();
            var _action = EEmployeeAction.BuildGrowbed;

            var _params = new JObject()
            {
                {"target_position", JToken.FromObject(_transform.position)},
                {"target_rotation", JToken.FromObject(_transform.rotation)},
                {"growbed_id", _constructionItem.getData().getId()}
            };

            getEmployeeManager().commandTask(_action, _params, null);
        }
        #endregion

        #region Command employee task
        /// <summary>
        /// Refuses when the growbed or the seed box already has an owner, returning false so the
        /// priority search can continue. Otherwise it claims both for this employee and issues the
        /// task.
        /// </summary>
        private bool commandEmployeeToDeploySeed(IInteractableGrowbed _growbed, BoxObject _seedBox, IOnlineEmployee _employee)
        {
            Transform _growbedTransform = _growbed.getTransform();

            Vector3 _boxPosition = _seedBox.transform.position;
            _boxPosition = getFarmStoreMediator().getNearestMoveBoxPosition(_boxPosition); //set position near to box where is will take 

            int _boxId = _seedBox.getId();
            var _action = EEmployeeAction.DeploySeed;

            var _params = new JObject()
            {
                {"box_position", JToken.FromObject(_boxPosition)},
                {"box_id", _boxId},
                {"growbed_position", JToken.FromObject(_growbedTransform.position)},
                {"growbed_id", _growbed.getTransient().getId()}
            };

            if (_growbed.isOwnerExist() || _seedBox.isOwnerExist())
            {
                return false;
            }

            _growbed.cmd_setOwner(_employee.getNetIdentity());
            _seedBox.cmdSetOwner(_employee.getNetIdentity());
            getEmployeeManager().commandTask(_action, _params, _employee);
            return true;
        }
        #endregion

        /// <summary>
        /// Reacts only to harvest boxes deployed with a net identity that carries an
        /// IOnlineEmployee, such as boxes from takeHarvestBox. That employee is made owner, takes
        /// the box, and the TakeHarvestBox step is closed. Boxes with a null identity, or with one
        /// that is not an employee, are ignored.
        /// </summary>
        private void BoxManager_onBoxDeployed(BoxObject _boxObject, NetworkIdentity _netIdentity)
        {
            BoxTransient _boxTransient = _boxObject.getTransient();
            if (_boxTransient.getBoxType() == EBoxType.Harvest)
            {
                if (_netIdentity == null) { return; }
                if (_netIdentity.TryGetComponent(out IOnlineEmployee _onlineEmployee))
                {
                    _boxObject.cmdSetOwner(_onlineEmployee.getNetIdentity());
                    takeBox(_onlineEmployee, _boxTransient.getId(), () =>
                    {
                        _onlineEmployee.onActionDone(EEmployeeAction.TakeHarvestBox);
                    });
                }
            }
        }
    }
}
