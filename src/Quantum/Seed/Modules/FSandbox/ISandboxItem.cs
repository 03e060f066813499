using System;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox.Strategies;
using UnityEngine;

namespace Quantum.Seed.Modules.FSandbox
{
    /// <summary>
    /// A networked object a player can pick up and drop. The server keeps whether it is picked up
    /// and by whom; its strategy decides what picking up and dropping do.
    /// </summary>
    public interface ISandboxItem : IQuantumNetworkBehaviour
    {
        /// <summary>
        /// Raised on the server when a player picks the item up, with the item's pose then.
        /// </summary>
        event Action<ISandboxItem, Vector3, Quaternion> Server_OnPickedUp;

        /// <summary>
        /// Raised on the server when the item is dropped or its pick-up cancelled, with its pose
        /// after the drop.
        /// </summary>
        event Action<ISandboxItem, Vector3, Quaternion> Server_OnDropped;

        /// <summary>
        /// Raised on clients when the picked-up state changes (old, new).
        /// </summary>
        event Action<bool, bool> Client_OnPickedUpChanged;

        ISandboxItemInteractionStrategy getInteractionStrategy();

        bool isPickedUp();

        /// <summary>
        /// The player holding the item, or null.
        /// </summary>
        NetworkIdentity getOwner();

        void server_setPickedUp(bool _pickedUp);

        void server_setOwner(NetworkIdentity _owner);

        /// <summary>
        /// The player picks the item up: it is marked picked up and owned, then the strategy acts
        /// on the server and on every client.
        /// </summary>
        void server_pickUp(NetworkIdentity _player);

        /// <summary>
        /// The item is dropped at the position through its strategy, then released.
        /// </summary>
        void server_drop(Vector3 _position);

        /// <summary>
        /// The item is released where it stands, without the strategy's server drop.
        /// </summary>
        void server_cancelPickUp();
    }
}
