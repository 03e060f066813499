/*
 * Drives the player's handling of nutrient boxes: picking them up, carrying them, setting them
 * down and buying new ones. NutrientManager reports clicks to onNutrientObjectClicked, which
 * filters out moving, owned and blocked cases before clickNutrient claims the box and curves it
 * into the hand. The release input or a swap runs putNutrient, which curves the box to a drop
 * point, then removes it when empty or releases ownership and sends its pose. The player field,
 * set from OnlinePlayer.OnClientStarted, must be assigned before any pickup. Buying charges money,
 * logs the spend and deploys boxes in batches.
 */
using Aquaponics;
using Aquaponics.Character;
using Aquaponics.CurveMover;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Hydroponic.DailyReport;
using RENNOVIA.UI.Legend;
using RENNOVIA.UI.Notification;
using UnityEngine;
using Quantum;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using QuantumModules.BatchLoads;
using System;
using UnityEngine.InputSystem;

namespace Nutrient.Mediator
{
    public class NutrientMediator : QuantumNetworkBehaviour, INutrientObjectListener
    {
        private static NutrientMediator __instance;

        /// <summary>
        /// Returns the cached instance and searches the scene only while the cache is empty; it
        /// yields null if no NutrientMediator exists.
        /// </summary>
        public static NutrientMediator getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<NutrientMediator>();
            }

            return __instance;
        }

        [SerializeField] private NutrientManager nutrientManager;
        public NutrientManager NutrientManager => nutrientManager;

        /// <summary>
        /// Fills the cache only when it is empty, so the first instance registered stays.
        /// </summary>
        private static void initSingleton(NutrientMediator _instance)
        {
            if (__instance == null)
            {
                __instance = _instance;
            }
        }

        [SerializeField] private DeployPoint deployPoint;

        /// <summary>
        /// Assigned in onPlayerStarted; the pickup, carry and drop code reads its character and
        /// transform.
        /// </summary>
        private OnlinePlayer player;

        /// <summary>
        /// Listener events: take fires when a box settles in the hand, put fires when it lands, and
        /// bought fires from the batch load with the persistent id and the database key.
        /// </summary>
        public Action<INutrientObject> OnTakeNutrient;
        public Action<INutrientObject> OnPutNutrient;
        public Action<int, string> OnNutrientBought;

        protected override void onAwake()
        {
            base.onAwake();

            // The client-start subscription made here is removed again in OnDestroy.
            OnlinePlayer.OnClientStarted += onPlayerStarted;

            InputManager.Player.ReleaseCarryingObject.started += InputManager_ReleaseCarryingObject;
        }

        void InputManager_ReleaseCarryingObject(InputAction.CallbackContext _context)
        {
            // The box is dropped only if the bound control reads as pressed when the action
            // starts.
            if (_context.control.IsPressed())
            {
                putNutrient();
            }
        }

        public override void OnStartServer()
        {
            base.OnStartServer();
        }

        public override void OnStopServer()
        {
            base.OnStopServer();
        }

        protected override void onStart()
        {
            base.onStart();

            if (nutrientManager != null)
            {
                // Registers this object so that NutrientManager routes box clicks to
                // onNutrientObjectClicked.
                nutrientManager.setListenerNutrientClicked(this);
            }
        }

        private void OnDestroy()
        {
            OnlinePlayer.OnClientStarted -= onPlayerStarted;
        }

        /// <summary>
        /// Deploys one box of the type picked by the held digit key at a random deploy point; with
        /// no digit held, the id passed is -1.
        /// </summary>
        public void deployNutrient()
        {
            int persistentId = getIdFromKeyboard();
            nutrientManager.cmd_deployNutrient(persistentId, deployPoint.getRandomDeployPoint().position);
        }

        private int getIdFromKeyboard()
        {
            // Checks Digit1 through Digit9 in order and returns the first one held: Digit3 gives 2
            // + 1 = 3. It returns -1 when no digit is held.
            for (Key i = Key.Digit1; i <= Key.Digit9; i++)
            {
                var key = Keyboard.current[i];
                if (key.isPressed)
                {
                    return i - Key.Digit1 + 1;
                }
            }

            return -1;
        }

        private void onPlayerStarted(object _sender, EventArgs _eventArgs)
        {
            Debug.Log("onPlayerStarted: " + _sender);
            
            // The event sender must be the player's GameObject; the cast throws if it is some
            // other type.
            GameObject _character = (GameObject) _sender;
            player = _character.GetComponent<OnlinePlayer>();
        }

        public void onNutrientObjectClicked(INutrientObject _nutrient)
        {
            // A box in flight ignores clicks, so a second curve move cannot start on top of the
            // first.
            if (_nutrient.isMoving())
            {
                return;
            }

            if (_nutrient.isOwnerExist())
            {
                // A box owned by the local player returns without a message; one owned by anyone
                // else shows a notice naming the translated item.
                if (_nutrient.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    var text = "{ITEM} is being carried by another player.".translate()
                        .Replace("{ITEM}", _nutrient.getTransient().getName().translate());
                    NotificationView.getInstance().showNotification(text, true, true);
                }

                return;
            }

            // Pickup is blocked when the hand holds something that is not a nutrient box; if a box
            // is held instead, clickNutrient swaps it for the clicked one.
            if (isPlayerCarryingAnotherObject())
            {
                string text = "You are carrying an item of a different type. Please put down the item first.".translate();
                NotificationView.getInstance().showNotification(text, true, true);
                return;
            }

            clickNutrient(_nutrient);
        }

        public void clickNutrient(INutrientObject _nutrientObject)
        {
            // Ownership is claimed before any movement, so once the owner is recorded,
            // onNutrientObjectClicked refuses this box.
            _nutrientObject.cmdSetOwner(Seed.NetworkManager.getLocalPlayer());

            // A box already in hand is set down at the clicked box's position before the new one
            // is taken.
            if (player.getCharacter().getCarryingEquipment() != null)
            {
                putNutrient(_nutrientObject.getTransform());
            }

            takeNutrient(_nutrientObject);
        }

        private void takeNutrient(INutrientObject _nutrientObject)
        {
            // The collider stays off while the box is carried and is re-enabled only when
            // putNutrient lands it.
            _nutrientObject.setColliderEnabled(false);

            var nutrientTransform = _nutrientObject.getTransform();

            var playerTransform = player.getTransform();
            // The target is 1 unit above the player's position and 0.3 ahead of it, so a player at
            // the origin facing +Z gives (0, 1, 0.3).
            var targetPosition = playerTransform.position + Vector3.up * 1f + playerTransform.transform.forward * 0.3f;

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Drip_Low", 1f, true);

            _nutrientObject.setMoving(true);
            // On arrival the box is attached to the hand, then listeners are told and the carry
            // legend is added.
            ObjectCurveMover.curveMovement(nutrientTransform, targetPosition, 0.5f, 0.3f, () =>
            {
                _nutrientObject.setMoving(false);
                repositionNutrientObject(_nutrientObject);
                OnTakeNutrient?.Invoke(_nutrientObject);
                GlobalLegendView.getInstance().addLegendText(LegendCreator.getLegendModeNutrient());
            });
        }

        private bool isPlayerCarryingAnotherObject()
        {
            GameObject carryingEquipment = player.getCharacter().getCarryingEquipment();

            // Returns true only for a held object without a NutrientObject component; an empty
            // hand or a held box gives false.
            if (carryingEquipment != null && (!carryingEquipment.TryGetComponent<NutrientObject>(out var temp)))
            {
                return true;
            }

            return false;
        }

        private void repositionNutrientObject(INutrientObject _nutrientObject)
        {
            var nutrientTransform = _nutrientObject.getTransform();
            // Attaches the box to the right-hand point and sets the two-hand carry animation.
            player.getCharacter().carryingObject(_nutrientObject.getGameObject(), EEquipmentPoint.RightHand,
                EAnimationParameter.CarryTwoHand, false);

            var takePoint = player.getCharacter().getCharacterPointTransform(EEquipmentPoint.RightHand);

            // The take-point prefab for this nutrient's persistent id is used only as a pose
            // template: its local position and rotation are copied onto the box, then the instance
            // is destroyed.
            var takePointObject = Instantiate(
                nutrientManager.getPrefabTakePoint(((INutrientObject)_nutrientObject).getTransient().getPersistentId()),
                takePoint);
            nutrientTransform.localPosition = takePointObject.transform.localPosition;
            nutrientTransform.localRotation = takePointObject.transform.localRotation;
            Destroy(takePointObject);
        }

        private void putNutrient(Transform _transformTarget = null)
        {
            // Returns without action when the player or character is not ready or nothing is held,
            // which covers the release key pressed with empty hands.
            if (player == null || player.getCharacter() == null)
            {
                return;
            }

            GameObject carryingEquipment = player.getCharacter().getCarryingEquipment();
            if (carryingEquipment == null)
            {
                return;
            }

            // A held object that is not a nutrient box is left in the hand.
            if (carryingEquipment != null &&
                carryingEquipment.TryGetComponent<NutrientObject>(out NutrientObject _nutrientObject))
            {
                // The box is detached and the carry state cleared before the flight, so the box
                // moves in world space.
                _nutrientObject.transform.SetParent(null);
                player.getCharacter().resetCarrying();

                // The default drop point is 1.5 units ahead of the player. Without an explicit
                // target, a camera sphere-cast hit replaces it; an explicit target, such as a
                // clicked box's position, skips the cast.
                var targetPosition = player.getTransform().position + player.getTransform().forward * 1.5f;
                Quaternion targetRotation;

                if (_transformTarget == null)
                {
                    var isHit = isHitObject(out RaycastHit _hit);
                    if (isHit)
                    {
                        targetPosition = _hit.point;
                    }
                }
                else
                {
                    targetPosition = _transformTarget.position;
                }

                // The box always lands with the player's rotation.
                targetRotation = player.getTransform().rotation;

                SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Drip_Low", 1f, true);

                _nutrientObject.setMoving(true);
                ObjectCurveMover.curveMovement(_nutrientObject.transform, targetPosition, targetRotation, 0.5f, 0.35f,
                    () =>
                    {
                        _nutrientObject.setColliderEnabled(true);
                        _nutrientObject.setMoving(false);
                        // Raised while the box still has its owner: the listeners act only for the
                        // local player's box, and on a host the owner is cleared at once below.
                        OnPutNutrient?.Invoke((INutrientObject)_nutrientObject);

                        // An empty box is removed on landing; otherwise its owner is cleared and
                        // its landed position and rotation are sent to the manager.
                        if (_nutrientObject.getTransient().isNutrientEmpty())
                        {
                            nutrientManager.cmd_removeNutrient(_nutrientObject.getId());
                        }
                        else
                        {
                            _nutrientObject.cmdSetOwner(null);
                            nutrientManager.cmd_updatePositionRotationNutrientTransient(_nutrientObject.getId(),
                                _nutrientObject.transform.position,
                                _nutrientObject.transform.rotation);
                        }

                        // Removes the nutrient carry legend that takeNutrient added.
                        GlobalLegendView.getInstance().removeLegendText(LegendCreator.getLegendModeNutrient());
                    });
            }
        }

        private bool isHitObject(out RaycastHit _hit)
        {
            var playerCamera = Camera.main;
            var playerCameraTransform = playerCamera.transform;

            // Casts a sphere of radius 0.05 from the main camera along its forward direction for
            // up to 5 units.
            bool isHit = Physics.SphereCast(playerCameraTransform.transform.position, 0.05f,
                playerCameraTransform.transform.forward, out _hit, 5);

            return isHit;
        }

        public void buyNutrient(int _nutrientPersistentId, int _basePrice, int _amount)
        {
            // Ids of zero or below are ignored. When the deploy area is full, a notice is shown
            // and nothing is charged.
            if (_nutrientPersistentId > 0)
            {
                if (deployPoint.isDeployPointFull())
                {
                    showMessageBoxNutrientFull();
                    return;
                }

                successBuyBoxNutrient(_nutrientPersistentId, _basePrice, _amount);
            }
        }

        private void successBuyBoxNutrient(int _nutrientPersistentId, int _basePrice, int _amount)
        {
            // The total cost is base price times amount: 4 boxes at 25 cost 100, deducted as -100
            // and added to today's nutrient purchases.
            var money = _basePrice * _amount;
            Seed.Player.toHFS().updateMoney(-1 * money);

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true);

            DailyReportManager.getInstance().addNutrientPurchaseToday(money);

            // The arrival message is shown before any box is deployed.
            showMessageBoxCommodityArrived(_nutrientPersistentId, _amount);

            // Each per-index callback deploys one box at the next round-robin deploy point; the
            // second callback looks up the nutrient's database key and raises OnNutrientBought.
            BasicBatchLoad basicBatchLoad = new BasicBatchLoad(10);
            basicBatchLoad.load(_amount,
                (_index) =>
                {
                    var position = deployPoint.getRoundRobinDeployPoint().position;
                    nutrientManager.cmd_deployNutrient(_nutrientPersistentId, position);
                }, () =>
                {
                    var key = nutrientManager.getDatabaseNutrient().getKey(_nutrientPersistentId);
                    OnNutrientBought?.Invoke(_nutrientPersistentId, key);
                });
        }

        public bool isRackLocked(int _idPersistent)
        {
            // Reports every rack as unlocked, whatever id is given.
            return false;
        }        

        private void showMessageBoxNutrientFull()
        {
            // Each text is translated on its own and shown in a yes-only dialog with a null
            // callback.
            string title = "Buy Item Failed".translate();
            string desc =
                "Delivery Package Area is full.{ENTER}Please move the unprocess nutrient first.".translate();
            string yesText = "OK".translate();

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, desc, yesText, null);
        }

        private void showMessageBoxCommodityArrived(int _idPersistentNutrient, int _amount)
        {
            string title = "Buy Item Success".translate();
            var nameNutrient = nutrientManager.getDatabaseNutrient().getName(_idPersistentNutrient).translate();
            string numberAmount = $"{_amount}";

            // The template is translated before the placeholders are filled, so amount 4 gives "4
            // pieces of" followed by the translated nutrient name for the untranslated template.
            string desc = "{AMOUNT} pieces of {NAME} have been delivered.{ENTER}Nutrient are ready for pickup at the Delivery Package Area in the greenhouse."
                .translate()
                .Replace("{AMOUNT}", numberAmount)
                .Replace("{NAME}", nameNutrient);

            string yesText = "OK".translate();

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, desc, yesText, null);
        }
    }
}
