/*
 * Player-side handling for picking up and dropping sandbox items. The pickup input's started event
 * picks up an item under the cursor, or drops the held one. Drops raycast onto the ground layer
 * and send a command, and on the server a drop for an item using the placement-preview strategy
 * only goes through when that strategy reports a valid placement. A hold timer in Update raises
 * start, progress and stop events and picks up once the hold time is reached.
 */
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.FSandbox.Strategies;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.FirstPersonSandbox {
    public class SandboxItemInteraction : SandboxItemInteractionLogic {
        
        [SerializeField] float pickupHoldTime = 3;

        bool  isHoldingButton;
        float holdDuration;

        public event System.Action<SandboxItemInteraction> OnStartHold;
        public event System.Action<SandboxItemInteraction> OnStopHold;
        public event System.Action<SandboxItemInteraction, float> OnUpdateProgressHold;

        /// <summary>
        /// Subscribing here and unsubscribing in disablePickupItemAction must stay paired, or the
        /// handlers run more than once per press.
        /// </summary>
        public override void enablePickupItemAction() {
            InputManager.Item.PickupItem.started  += onStartPickupItem;
            InputManager.Item.PickupItem.canceled += onCancelPickupItem;
        }

        public override void disablePickupItemAction() {
            InputManager.Item.PickupItem.started  -= onStartPickupItem;
            InputManager.Item.PickupItem.canceled -= onCancelPickupItem;
        }

        void onStartPickupItem(InputAction.CallbackContext _obj) {
            // Input callbacks are shared, so only the local player's instance reacts to the press.
            if (!isLocalPlayer)
                return;
            
            if (heldItem == null) {
                if (isHitSandboxItem(out var item)) {
                    // Items placed through the preview strategy are not picked up by this quick
                    // press, so the press does nothing for them.
                    if (item.getInteractionStrategy() is HFSCloneObjectStrategy) {
                        return;
                    }
                    pickupItem();
                }
            }
            else {
                // Pressing while already holding an item drops it instead of picking another one
                // up.
                dropItem();
            }
        }

        /// <summary>
        /// Resets the timer and raises OnStartHold; Update then advances the timer as long as
        /// isHoldingButton stays true.
        /// </summary>
        void startHoldToPickupItem() {
            isHoldingButton = true;
            holdDuration    = 0;
            OnStartHold?.Invoke(this);
        }

        void onCancelPickupItem(InputAction.CallbackContext _obj) {
            cancelHoldToPickupItem();
        }

        void cancelHoldToPickupItem() {
            isHoldingButton = false;
            holdDuration    = 0;
            OnStopHold?.Invoke(this);
        }

        /// <summary>
        /// Progress is the fraction of the hold time elapsed; with the default 3 seconds, 1.5
        /// seconds held gives 0.5, and reaching 3 seconds picks up the item and ends the hold.
        /// </summary>
        void Update() {
            if (isHoldingButton) {
                holdDuration += Time.deltaTime;
                var progress = holdDuration / pickupHoldTime;
                OnUpdateProgressHold?.Invoke(this, progress);
                
                if (holdDuration >= pickupHoldTime) {
                    pickupItem();
                    cancelHoldToPickupItem();
                }
            }
        }

        public override void dropItem() {
            // The drop point is where the cursor ray hits the ground mask within pickupRange; if
            // nothing is hit, no drop command is sent.
            if (Physics.Raycast(
                    camera.ScreenPointToRay((Vector3)raycastDropPositionInputAction.ReadValue<Vector2>()),
                    out RaycastHit hit, pickupRange, getGroundLayer())) {
                Vector3 dropPosition = hit.point;
                cmdDropItem(dropPosition);
            }
        }

        int getGroundLayer() {
            var item = getHeldItem();
            if (item == null)
                return (int)groundLayer;
            
            // Items using a clone strategy can define their own ground layers, and those replace
            // the player's default mask for the drop raycast.
            var cloneStrategy = item.getInteractionStrategy() as CloneObjectStrategy;
            if (cloneStrategy != null) {
                return (int)cloneStrategy.getGroundLayer();
            }
            
            return (int)groundLayer;
        }
        
        public override void pickupItem() {
            if (!isLocalPlayer)
                return;

            if (isHitSandboxItem(out var itemToPickup)) {
                if (itemToPickup != null) {
                    // The item is sent as its network identity, because the pickup is carried out
                    // through a command.
                    cmdPickupItem(itemToPickup.getNetIdentity());
                }
            }
        }
        
        /// <summary>
        /// Returns true only for an item that is not already picked up; the ray checks the hit
        /// object and then its direct parent, but no further ancestors.
        /// </summary>
        bool isHitSandboxItem(out ISandboxItem _itemToPickup) {
            var  ray      = camera.ScreenPointToRay((Vector3)raycastDropPositionInputAction.ReadValue<Vector2>());
            bool isHit    = false;
            _itemToPickup = null;

            if (Physics.Raycast(ray, out RaycastHit hit, pickupRange, itemLayer)) {
                if (hit.transform.TryGetComponent<ISandboxItem>(out var item)) {
                    if (!item.isPickedUp()) {
                        _itemToPickup = item;
                        isHit         = true;
                    }
                }
                else {
                    var parent = hit.transform.parent;
                    if (parent != null && parent.TryGetComponent<ISandboxItem>(out var parentItem)) {
                        if (!parentItem.isPickedUp()) {
                            _itemToPickup = parentItem;
                            isHit         = true;
                        }
                    }
                }
            }

            return isHit;
        }

        [Server]
        public void server_pickupItem(ISandboxItem _sandboxItem) {
            // Server-side overload that unwraps the item to its network identity before calling
            // the base pickup.
            server_pickupItem(_sandboxItem.getNetIdentity());
        }

        [Server]
        protected override void server_dropItem(NetworkIdentity _itemNetIdentity, Vector3 _dropPosition) {
            var item = _itemNetIdentity.GetComponent<ISandboxItem>();
            if (item != null) {
                // A null item means the identity carries no sandbox item, and the drop is ignored.
                var strategy = item.getInteractionStrategy() as HFSCloneObjectStrategy;
                if (strategy != null) {
                    // An invalid placement is dropped silently on the server; items with other
                    // strategies are always passed on to the base drop.
                    if (strategy.isValidPlacement()) {
                        base.server_dropItem(_itemNetIdentity, _dropPosition);
                    }
                }
                else {
                    base.server_dropItem(_itemNetIdentity, _dropPosition);
                }
            }
        }
    }
}
