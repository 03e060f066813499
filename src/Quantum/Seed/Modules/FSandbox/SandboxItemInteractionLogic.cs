using Mirror;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Quantum.Seed.Modules.FSandbox
{
    /// <summary>
    /// On the player: aims at sandbox items from the camera through the pointer, and asks the
    /// server to pick one up or to drop the held one on the ground. The server keeps the held
    /// item. The pick-up input is bound for the local player while the component is enabled.
    /// </summary>
    public abstract class SandboxItemInteractionLogic : QuantumNetworkBehaviour, ISandboxItemInteraction
    {
        [SerializeField]
        protected float pickupRange = 5f;

        [SerializeField]
        protected LayerMask groundLayer = ~0;

        [SerializeField]
        protected LayerMask itemLayer = ~0;

        /// <summary>
        /// The pointer position the aim and drop rays go through.
        /// </summary>
        [SerializeField]
        protected InputAction raycastDropPositionInputAction = new InputAction("RaycastDropPosition", binding: "<Mouse>/position");

        protected Camera camera;

        [SyncVar(hook = nameof(onHeldItemIdentityChanged))]
        private NetworkIdentity heldItemIdentity;

        protected ISandboxItem heldItem;

        private bool pickupItemActionEnabled;

        /// <summary>
        /// Binds the pick-up input; called for the local player.
        /// </summary>
        public abstract void enablePickupItemAction();

        public abstract void disablePickupItemAction();

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();
            camera = Camera.main;
            raycastDropPositionInputAction.Enable();
            if (enabled)
            {
                bindPickupItemAction(true);
            }
        }

        public override void OnStopClient()
        {
            base.OnStopClient();
            bindPickupItemAction(false);
        }

        protected virtual void OnEnable()
        {
            if (isLocalPlayer)
            {
                bindPickupItemAction(true);
            }
        }

        protected virtual void OnDisable()
        {
            bindPickupItemAction(false);
        }

        private void bindPickupItemAction(bool _enable)
        {
            if (pickupItemActionEnabled == _enable)
            {
                return;
            }

            pickupItemActionEnabled = _enable;
            if (_enable)
            {
                enablePickupItemAction();
            }
            else
            {
                disablePickupItemAction();
            }
        }

        /// <summary>
        /// Asks to pick up the item the pointer aims at within pickupRange on the item layer.
        /// </summary>
        public virtual void pickupItem()
        {
            if (!isLocalPlayer || camera == null)
            {
                return;
            }

            Ray _ray = camera.ScreenPointToRay((Vector3)raycastDropPositionInputAction.ReadValue<Vector2>());
            if (Physics.Raycast(_ray, out RaycastHit _hit, pickupRange, itemLayer))
            {
                ISandboxItem _item = _hit.collider.GetComponentInParent<ISandboxItem>();
                if (_item != null && !_item.isPickedUp())
                {
                    cmdPickupItem(_item.getNetIdentity());
                }
            }
        }

        /// <summary>
        /// Asks to drop the held item where the pointer meets the ground within pickupRange.
        /// </summary>
        public virtual void dropItem()
        {
            if (!isLocalPlayer || camera == null)
            {
                return;
            }

            Ray _ray = camera.ScreenPointToRay((Vector3)raycastDropPositionInputAction.ReadValue<Vector2>());
            if (Physics.Raycast(_ray, out RaycastHit _hit, pickupRange, groundLayer))
            {
                cmdDropItem(_hit.point);
            }
        }

        public NetworkIdentity getHeldItemIdentity()
        {
            return heldItemIdentity;
        }

        public ISandboxItem getHeldItem()
        {
            return heldItem;
        }

        [Server]
        public void server_setHeldItem(ISandboxItem _item)
        {
            heldItem = _item;
            heldItemIdentity = _item?.getNetIdentity();
        }

        [Command]
        public void cmdPickupItem(NetworkIdentity _itemNetIdentity)
        {
            server_pickupItem(_itemNetIdentity);
        }

        [Command]
        public void cmdDropItem(Vector3 _dropPosition)
        {
            if (heldItemIdentity == null)
            {
                return;
            }

            server_dropItem(heldItemIdentity, _dropPosition);
        }

        /// <summary>
        /// The player takes the item, unless it already holds one or someone else has it.
        /// </summary>
        [Server]
        public void server_pickupItem(NetworkIdentity _itemNetIdentity)
        {
            if (heldItem != null || _itemNetIdentity == null)
            {
                return;
            }

            ISandboxItem _item = _itemNetIdentity.GetComponent<ISandboxItem>();
            if (_item == null || _item.isPickedUp())
            {
                return;
            }

            server_setHeldItem(_item);
            _item.server_pickUp(netIdentity);
        }

        [Server]
        protected virtual void server_dropItem(NetworkIdentity _itemNetIdentity, Vector3 _dropPosition)
        {
            ISandboxItem _item = _itemNetIdentity.GetComponent<ISandboxItem>();
            if (_item == null)
            {
                return;
            }

            server_setHeldItem(null);
            _item.server_drop(_dropPosition);
        }

        /// <summary>
        /// Lets go of the held item where it stands, as if it had never been picked up.
        /// </summary>
        [Server]
        public void server_cancelPickupItem()
        {
            ISandboxItem _item = heldItem;
            if (_item == null)
            {
                return;
            }

            server_setHeldItem(null);
            _item.server_cancelPickUp();
        }

        private void onHeldItemIdentityChanged(NetworkIdentity _oldValue, NetworkIdentity _newValue)
        {
            if (!isServer)
            {
                heldItem = _newValue != null ? _newValue.GetComponent<ISandboxItem>() : null;
            }
        }
    }
}
