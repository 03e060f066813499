/*
 * Networked nutrient object in the scene. It holds the server-assigned record, passes every record
 * change to its synchronizer for the visual refresh, and raises OnTransientChanged. Ownership is a
 * replicated NetworkIdentity that any client can set or clear through cmdSetOwner, and this also
 * moves Mirror client authority to that owner's connection. Clicks on the child interactable are
 * sent to a single static listener that all instances share.
 */
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Aquaponics.StorageSell;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using System;
using UnityEngine;

namespace Nutrient
{
    public class NutrientObject : QuantumNetworkBehaviour, INutrientObject, IQuantumNetworkBehaviour, IInteractableObjectListener
    {
        /// <summary>
        /// Private and assigned only in setTransient, which is server-only, so an instance that
        /// never ran it on this process keeps null here.
        /// </summary>
        private ITransient transient;

        [SyncVar]
        private NetworkIdentity owner;

        private IInteractableObject interactableObject;

        /// <summary>
        /// Static, so every instance reports clicks to the same listener, which is installed
        /// through the manager.
        /// </summary>
        private static INutrientObjectListener listener;

        [SerializeField]
        private NutrientSynchronizer synchronizer;

        [SerializeField]
        private NutrientSellStorage nutrientStorage;

        private bool moving;

        public NutrientTransient getTransient()
        {
            return (NutrientTransient)transient;
        }

        [Server]
        public void setTransient(NutrientTransient _transient)
        {
            // Order: store the record, start the visual refresh, then notify subscribers, who can
            // read the new record through getTransient.
            transient = _transient;

            synchronizer.onNutrientTransientChanged(_transient, this);

            OnTransientChanged?.Invoke(_transient, this);
        }

        private void onTransientChanged(ITransient _oldData, ITransient _newData)
        {
        }

        public int getId()
        {
            var nutrientTransient = getTransient();
            // Returns 0 when no record is attached.
            return nutrientTransient == null ? 0 : nutrientTransient.getId();
        }

        public Action<ITransient, INutrientObject> OnTransientChanged { get; set; }

        protected override void onAwake()
        {
            base.onAwake();

            // Server-to-client direction means the owner SyncVar is written on the server and
            // replicated to clients.
            syncDirection = SyncDirection.ServerToClient;
        }

        public override void OnStartClient()
        {
            base.OnStartClient();

            // Where setTransient never ran, this passes null, and the synchronizer ignores null.
            synchronizer.onNutrientTransientChanged(getTransient(), this);
        }

        public override void OnStopClient()
        {
            base.OnStopClient();
        }

        protected override void onStart()
        {
            base.onStart();

            initInteractableObject();
        }

        [Command(requiresAuthority = false)]
        public void cmdSetOwner(NetworkIdentity _networkIdentity)
        {
            // Null clears the owner and revokes authority. Otherwise any existing authority is
            // removed first, because Mirror will not assign authority to an object that already
            // has one, and then authority goes to the new owner's connection.
            owner = _networkIdentity;

            if (owner == null)
            {
                netIdentity.RemoveClientAuthority();
                return;
            }

            netIdentity.RemoveClientAuthority();
            netIdentity.AssignClientAuthority(owner.connectionToClient);
        }

        public NetworkIdentity getOwner()
        {
            return owner;
        }

        public bool isOwnerExist()
        {
            return owner != null;
        }

        private void initInteractableObject()
        {
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<IInteractableObject>();
            }

            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
                // Sets the interaction focus distance to 4 on the child interactable.
                interactableObject.setFocusDistance(4f);
            }
        }

        public void onFocus(float _distance)
        {
        }

        public void onLostFocus()
        {
        }

        public void onClick(EInteractionType _interactionType)
        {
            // A click is dropped if no listener has been installed.
            if (listener != null)
            {
                listener.onNutrientObjectClicked(this);
            }
        }

        public string getFocusedMessage()
        {
            var nutrientTransient = getTransient();
            // Without a record the focus prompt is an empty string.
            return nutrientTransient == null ? string.Empty : OverlayInfoCreator.getClickToTakeItem(nutrientTransient.getName());
        }

        public void setColliderEnabled(bool _value)
        {
            // The default GetComponentsInChildren skips inactive children, so their colliders keep
            // their state.
            foreach (var collider in GetComponentsInChildren<Collider>())
            {
                collider.enabled = _value;
            }
        }

        internal static void setNutrientObjectListener(INutrientObjectListener nutrientObjectListener)
        {
            listener = nutrientObjectListener;
        }

        public NutrientSellStorage getNutrientStorage()
        {
            return nutrientStorage;
        }

        public bool isMoving()
        {
            return moving;
        }

        public void setMoving(bool _moving)
        {
            // This flag is only stored and returned here; the shown code does not act on it.
            moving = _moving;
        }
    }
}
