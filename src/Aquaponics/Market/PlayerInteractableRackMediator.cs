/*
 * Links the local player to market shelves: buying a shelf into the dock, holding to pick up and
 * move a shelf, cancelling the move, and counting owned shelves. The instance is a scene singleton
 * that injects its views, mediators and rack manager through setters before use. setRackManager
 * registers it as hold listener and wires click listeners onto each new shelf. The player and its
 * sandbox interaction are captured when OnlinePlayer.OnClientStarted fires. While a shelf is
 * carried, rack and growbed interactions are disabled and the release input cancels the move.
 * Dropping or cancelling unbinds that input and re-enables interactions after 0.2 s, and
 * rackMoveCancelled tells the drop handler which case it is in.
 */
using System.Collections.Generic;

using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Aquaponics.Rack;

using Hydroponic.DailyReport;

using RENNOVIA.ProgressView;
using RENNOVIA.UI.Notification;

using Newtonsoft.Json.Linq;

using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.Sound;

using UnityEngine;
using UnityEngine.InputSystem;

using Aquaponics.FirstPersonSandbox;
using Mirror;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.ServerRequest.EventTracker;

namespace Aquaponics.Market
{
    public class PlayerInteractableRackMediator : QuantumNetworkBehaviour, IRackManagerMediator, IRackObjectHoldListener
    {
        /// <summary>
        /// Subscribers hear about each purchase in insertion order, and addSubscriber keeps out
        /// duplicates.
        /// </summary>
        private readonly List<IPlayerInteractableRackMediatorSubscriber> subscribers = new List<IPlayerInteractableRackMediatorSubscriber>();
        
        private ProgressViewWithText holdProgressView;
        private NotificationView notificationView;
        private RackManager rackManager;
        
        // Player side mediator objects
        private BoxToRackMediator boxToRackMediator;
        private EditPriceTagMediator editPriceTagMediator;
        private PlayerGrowbedMediator playerGrowbedMediator;
        
        private OnlinePlayer player;
        private SandboxItemInteraction sandboxItemInteraction;

        /// <summary>
        /// Set just before a cancelled pickup, then consumed and reset by the next onRackDropped.
        /// </summary>
        private bool rackMoveCancelled = false;

        private static PlayerInteractableRackMediator __instance;
        /// <summary>
        /// Returns the instance set in onAwake, or else searches the scene; the result is null when
        /// no such component exists.
        /// </summary>
        public static PlayerInteractableRackMediator getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<PlayerInteractableRackMediator>();
            }
            return __instance;
        }

        private void initSingleton()
        {
            if (__instance == null)
            {
                __instance = this;
            }
            else
            {
                // A second instance destroys its own GameObject, so the first one registered stays
                // the singleton.
                Destroy(gameObject);
            }
        }

        private void removeSingleton()
        {
            __instance = null;
        }

        protected override void onAwake()
        {
            base.onAwake();
            
            initSingleton();
            
            // This static event is unsubscribed in OnDestroy so a destroyed mediator is not called
            // back.
            OnlinePlayer.OnClientStarted += onPlayerStarted;
        }

        private void OnDestroy()
        {
            OnlinePlayer.OnClientStarted -= onPlayerStarted;

            // Guards against setRackManager never having been called.
            if (rackManager)
            {
                rackManager.OnRackAdded -= onRackObjectAdded;
            }

            disableCancelMoveRackAction();
        }

        private void enableCancelMoveRackAction()
        {
            // Paired with disableCancelMoveRackAction: bound when a pickup completes, unbound on
            // drop, cancel and destroy.
            InputManager.Player.ReleaseCarryingObject.started += InputManager_ReleaseCarryingObject;
        }

        private void disableCancelMoveRackAction()
        {
            InputManager.Player.ReleaseCarryingObject.started -= InputManager_ReleaseCarryingObject;
        }

        private void InputManager_ReleaseCarryingObject(InputAction.CallbackContext _context)
        {
            // Only a press still held when the action starts cancels the move.
            if (_context.control.IsPressed())
            {
                cancelMoveRack();
            }
        }

        public void addSubscriber(IPlayerInteractableRackMediatorSubscriber _subscriber)
        {
            if (!subscribers.Contains(_subscriber))
            {
                subscribers.Add(_subscriber);
            }
        }

        public bool removeSubscriber(IPlayerInteractableRackMediatorSubscriber _subscriber)
        {
            return subscribers.Remove(_subscriber);
        }

        public void setHoldProgressView(ProgressViewWithText _holdProgressView)
        {
            holdProgressView = _holdProgressView;
        }

        public void setNotificationView(NotificationView _notificationView)
        {
            notificationView = _notificationView;
        }

        public void setBoxToRackMediator(BoxToRackMediator _boxToRackMediator)
        {
            boxToRackMediator = _boxToRackMediator;
        }

        public void setEditPriceTagMediator(EditPriceTagMediator _editPriceTagMediator)
        {
            editPriceTagMediator = _editPriceTagMediator;
        }

        public void setPlayerGrowbedMediator(PlayerGrowbedMediator _playerGrowbedMediator)
        {
            playerGrowbedMediator = _playerGrowbedMediator;
        }

        public void setRackManager(RackManager _rackManager)
        {
            rackManager = _rackManager;
            rackManager.setHoldListener(this);
            rackManager.OnRackAdded += onRackObjectAdded;
        }

        private void onPlayerStarted(object _sender, System.EventArgs _args)
        {
            GameObject playerObject = (GameObject)_sender;
            player = playerObject.GetComponent<OnlinePlayer>();
            sandboxItemInteraction = player.GetComponentInChildren<SandboxItemInteraction>();
        }

        public void buyRack(int _persistentId, int _buyPrice)
        {
            // Only one bought but not yet placed shelf may sit in the dock. The player must move
            // it out before buying again.
            if (rackManager.isRackDockHasRackObject())
            {
                notificationView.showNotification(
                    "Please move the shelf from the shelf inventory first.".translate(), 
                    true, 
                    true
                );
            }
            else
            {
                performSuccessBuyRack(_persistentId, _buyPrice);
            }
        }

        private void performSuccessBuyRack(int _persistentId, int _buyPrice)
        {
            // Deducts the price by adding its negative to the player's money.
            Seed.Player.toHFS().updateMoney(-1 * _buyPrice);
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney");
            DailyReportManager.getInstance().addRackPurchaseToday(_buyPrice);
            
            Vector3 rackPosition = rackManager.getRackDockCenterPosition();
            Quaternion rackRotation = rackManager.getRackDockCenterRotation();
            // The new shelf spawns at the dock centre and is recorded as the dock's shelf, which
            // blocks further purchases until it is moved.
            IRackObject rackObject = rackManager.server_addRack(_persistentId, rackPosition, rackRotation);
            
            rackManager.setRackDockRackObject(rackObject);
            
            notificationView.showNotification(
                "You've successfully purchased the shelf. Please move the shelf from the shelf inventory.".translate(), 
                true, 
                false
            );
            
            publishRackBought(_persistentId);

            sendTrackerBuyRack(_persistentId);
        }

        /// <summary>
        /// Runs for every shelf the rack manager adds, so each one gets box-filling and price-tag
        /// click handling.
        /// </summary>
        private void onRackObjectAdded(IRackObject _rackObject)
        {
            boxToRackMediator.setSingleRackClickListener(_rackObject);
            rackManager.setSingleRackPriceTagClickedListener(editPriceTagMediator, _rackObject);
        }

        private void publishRackBought(int _persistentId)
        {
            foreach (IPlayerInteractableRackMediatorSubscriber subscriber in subscribers)
            {
                subscriber.onRackBought(_persistentId);
            }
        }

        private void pickupRackObject(IRackObject _rackObject)
        {
            // A shelf without an ISandboxItem component is not picked up.
            if (_rackObject.getGameObject().TryGetComponent(out ISandboxItem sandboxItem))
            {
                sandboxItemInteraction.server_pickupItem(sandboxItem);
            }
        }

        private void cancelMoveRack()
        {
            // Does nothing before the local player has started.
            if (!sandboxItemInteraction)
            {
                return;
            }

            NetworkIdentity targetSandboxItem = sandboxItemInteraction.getHeldItemIdentity();
            if (targetSandboxItem)
            {
                // Cancels only when the held item is a shelf. The flag is set first so the
                // following drop leaves the dock assignment untouched.
                if (targetSandboxItem.TryGetComponent(out IRackObject _))
                {
                    rackMoveCancelled = true;
                    sandboxItemInteraction.server_cancelPickupItem();
                }
            }
        }

        private void sendTrackerBuyRack(int _persistentId)
        {
            JObject jsonBuyRack = JObject.FromObject(new
            {
                persistent_id = _persistentId
            });
            
            Seed.Tracker.track(EEventTracker.BUY_RACK, jsonBuyRack);
        }

        public void onStartHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            // Progress is shown only for the Main interaction, but a cancel hides it for any type.
            if (_interactionType == EInteractionType.Main)
            {
                showHoldProgress("Moving shelf...".translate());
            }
        }

        public void onCancelHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            hideHoldProgress();
            disableCancelMoveRackAction();
            // The 0.2 s delay postpones restoring rack and growbed interactions after the hold
            // ends.
            Invoke(nameof(enableObjectInteractions), 0.2f);
        }

        public void onPerformHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            if (_interactionType == EInteractionType.Main)
            {
                hideHoldProgress();
                pickupRackObject(_rackObject);
                // While a shelf is carried, rack and growbed interactions are off so the same
                // input does not act on them.
                disableObjectInteractions();
                enableCancelMoveRackAction();
            }
        }

        public void onUpdateHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (_interactionType == EInteractionType.Main)
            {
                updateHoldProgress(_normalizedPercentage);
            }
        }

        public void onFocusRackObject(IRackObject _rackObject, float _distance)
        {
            // A non-interactable shelf becomes interactable again on focus once the player holds
            // no sandbox item; nothing here turns interaction off.
            if (_rackObject.isInteractable() == false)
            {
                if (player && !player.isHasSandboxHeldItem())
                {
                    _rackObject.setInteractableRack(true);
                }
            }
        }

        public void onLostFocusRackObject(IRackObject _rackObject)
        {
            // do nothing
        }

        public bool isCanFillRackShelf(IRackObject _rackObject)
        {
            // Filling needs a box and holding needs empty hands, so for a given shelf at most one
            // of the two is possible.
            return boxToRackMediator.isHasBoxObjectOnPlayer();
        }

        public bool isCanHoldRack(IRackObject _rackObject)
        {
            return boxToRackMediator.isHasBoxObjectOnPlayer() == false;
        }

        public void onRackPickedUp(IRackObject _rackObject)
        {
            // do nothing
        }

        public void onRackDropped(IRackObject _rackObject)
        {
            // After a cancelled move, the drop only resets the flag.
            if (rackMoveCancelled)
            {
                rackMoveCancelled = false;
            }
            else
            {
                IRackObject rackDockRackObject = rackManager.getRackDockRackObject();
                // A placed shelf that was the dock's shelf is cleared from the dock, which allows
                // the next purchase. The shelves are compared by GameObject.
                if (rackDockRackObject != null && rackDockRackObject.getGameObject() == _rackObject.getGameObject())
                {
                    rackManager.setRackDockRackObject(null);
                }
            }

            disableCancelMoveRackAction();
            Invoke(nameof(enableObjectInteractions), 0.2f);
        }

        private void enableObjectInteractions()
        {
            boxToRackMediator.enableInteractRacks();
            playerGrowbedMediator.enableInteractGrowbeds();
        }

        private void disableObjectInteractions()
        {
            boxToRackMediator.disableInteractRacks();
            playerGrowbedMediator.disableInteractGrowbeds();
        }

        private void showHoldProgress(string _text)
        {
            if (holdProgressView != null)
            {
                holdProgressView.updateText(_text);
                holdProgressView.show();
            }
        }

        private void hideHoldProgress()
        {
            if (holdProgressView != null)
            {
                holdProgressView.hide();
            }
        }

        private void updateHoldProgress(float _progress)
        {
            if (holdProgressView != null)
            {
                holdProgressView.updateProgress(_progress);
            }
        }

        public bool isRackLocked(int _idPersistent)
        {
            // No shelf is ever reported locked.
            return false;
        }

        public int getTotalOwnedRack()
        {
            List<RackObject> rackList = rackManager.getRacks();
            return rackList.Count;
        }

        /// <summary>
        /// Counts shelves whose persistent id matches, so several copies of the same kind each count.
        /// </summary>
        public int getTotalOwnedRack(int _idPersistent)
        {
            List<RackObject> rackList = rackManager.getRacks();
            int rackCount = 0;
            for (int rackListIndex = 0; rackListIndex < rackList.Count; rackListIndex++)
            {
                if (rackList[rackListIndex].getPersistent().getId() == _idPersistent)
                {
                    rackCount += 1;
                }
            }


            return rackCount;
        }

        public int getTotalOwnedRack(string _rackKey)
        {
            List<RackObject> rackList = rackManager.getRacks();
            int rackCount = 0;
            for (int rackListIndex = 0; rackListIndex < rackList.Count; rackListIndex++)
            {
                // Keys are compared with string equality, which is case-sensitive.
                if (rackList[rackListIndex].getPersistent().getKey() == _rackKey)
                {
                    rackCount += 1;
                }
            }


            return rackCount;
        }

        /// <summary>
        /// Persistent ids 1 and 2 count as plant shelves and 3 and 4 as fish shelves. Any other type string
        /// returns 0.
        /// </summary>
        public int getTotalOwnedRackByType(string _type = "plant")
        {
            List<RackObject> rackList = rackManager.getRacks();
            int rackCount = 0;
            for (int rackListIndex = 0; rackListIndex < rackList.Count; rackListIndex++)
            {
                // The type string is compared case-sensitively, so "Plant" counts nothing. For
                // shelves with ids 1, 2, 3, 4, 2, "plant" returns 3 and "fish" returns 2.
                if (_type == "plant")
                {
                    if (rackList[rackListIndex].getPersistent().getId() == 1 || rackList[rackListIndex].getPersistent().getId() == 2)
                    {
                        rackCount += 1;
                    }
                }
                else if (_type == "fish")
                {
                    if (rackList[rackListIndex].getPersistent().getId() == 3 || rackList[rackListIndex].getPersistent().getId() == 4)
                    {
                        rackCount += 1;
                    }
                }
            }

            return rackCount;
        }
    }
}
