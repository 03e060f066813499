/*
 * Keeps a sandbox item's picked-up flag and owner in SyncVars and hands the physical pick-up and
 * drop to its strategy component. On the server, server_pickUp sets the state, runs the strategy's
 * server step, raises Server_OnPickedUp and sends an RPC so each client runs the strategy's client
 * step. server_drop and server_cancelPickUp both end in release, which clears the state, raises
 * Server_OnDropped and sends the drop RPC. Clients learn of state changes through the pickedUp
 * hook.
 */
using System;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox.Strategies;
using UnityEngine;

namespace Quantum.Seed.Modules.FSandbox
{
    /// <summary>
    /// A sandbox item: its picked-up state and owner are SyncVars set by the server, and its
    /// ISandboxItemInteractionStrategy (a component on the same object) does the pick-up and drop.
    /// </summary>
    public class SandboxItemLogic : QuantumNetworkBehaviour, ISandboxItem
    {
        /// <summary>
        /// Mirror calls the hook on clients when the server changes the value; it feeds
        /// Client_OnPickedUpChanged.
        /// </summary>
        [SyncVar(hook = nameof(onPickedUpChanged))]
        private bool pickedUp;

        [SyncVar]
        private NetworkIdentity owner;

        /// <summary>
        /// The object a placement preview copies; the item's own object when unset.
        /// </summary>
        [SerializeField]
        protected GameObject itemCloneContainer;

        private ISandboxItemInteractionStrategy interactionStrategy;

        public event Action<ISandboxItem, Vector3, Quaternion> Server_OnPickedUp;
        public event Action<ISandboxItem, Vector3, Quaternion> Server_OnDropped;
        public event Action<bool, bool> Client_OnPickedUpChanged;

        /// <summary>
        /// Found on first use, so the strategy may be added after the item.
        /// </summary>
        public ISandboxItemInteractionStrategy getInteractionStrategy()
        {
            // With no strategy this stays null and the lookup repeats on every call; callers use
            // ?. so the state still changes without one.
            if (interactionStrategy == null)
            {
                interactionStrategy = GetComponent<ISandboxItemInteractionStrategy>();
            }

            return interactionStrategy;
        }

        public bool isPickedUp()
        {
            return pickedUp;
        }

        public NetworkIdentity getOwner()
        {
            return owner;
        }

        public GameObject getItemCloneContainer()
        {
            return itemCloneContainer != null ? itemCloneContainer : gameObject;
        }

        [Server]
        public void server_setPickedUp(bool _pickedUp)
        {
            pickedUp = _pickedUp;
        }

        [Server]
        public void server_setOwner(NetworkIdentity _owner)
        {
            owner = _owner;
        }

        [Server]
        public void server_pickUp(NetworkIdentity _player)
        {
            // State is set before the strategy runs, so the strategy and Server_OnPickedUp
            // listeners already see the item as held by _player.
            server_setPickedUp(true);
            server_setOwner(_player);
            getInteractionStrategy()?.server_pickUp(this, _player);
            Server_OnPickedUp?.Invoke(this, transform.position, transform.rotation);
            rpcPickUp(_player);
        }

        [Server]
        public void server_drop(Vector3 _position)
        {
            // The strategy moves the item first, so release reports its pose after the drop.
            getInteractionStrategy()?.server_drop(this, _position);
            release(_position);
        }

        [Server]
        public void server_cancelPickUp()
        {
            // The current position goes to the clients' drop step, so they put the item where the
            // server has it.
            release(transform.position);
        }

        private void release(Vector3 _position)
        {
            server_setPickedUp(false);
            server_setOwner(null);
            // The pose comes from the transform, not from _position; the two differ when the
            // strategy left the item elsewhere.
            Server_OnDropped?.Invoke(this, transform.position, transform.rotation);
            rpcDrop(_position);
        }

        [ClientRpc]
        private void rpcPickUp(NetworkIdentity _player)
        {
            // A ClientRpc runs this strategy step on every client, a host included.
            getInteractionStrategy()?.rtcPickUp(this, _player);
        }

        [ClientRpc]
        private void rpcDrop(Vector3 _position)
        {
            getInteractionStrategy()?.rtcDrop(this, _position);
        }

        private void onPickedUpChanged(bool _oldValue, bool _newValue)
        {
            Client_OnPickedUpChanged?.Invoke(_oldValue, _newValue);
        }
    }
}
