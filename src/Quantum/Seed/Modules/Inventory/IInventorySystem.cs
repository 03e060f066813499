using System;
using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Inventory
{
    /// <summary>
    /// A networked list of transients kept by the server. Each change raises the Server_ event on
    /// the server and the Client_ event on the clients that receive it.
    /// </summary>
    public interface IInventorySystem
    {
        event Action<ITransient> Server_OnAdd;
        event Action<ITransient> Server_OnUpdate;
        event Action<ITransient> Server_OnRemove;
        event Action<ITransient> Client_OnAdd;
        event Action<ITransient> Client_OnUpdate;
        event Action<ITransient> Client_OnRemove;

        void add(ITransient _item, bool _sendRelations = false);

        /// <summary>
        /// Puts the item in place of the stored one with the same type and id, and returns the
        /// stored item (null when the inventory does not hold it).
        /// </summary>
        ITransient update(ITransient _item, bool _sendRelations = false);

        /// <summary>
        /// True when the item was held. _destroyItem also takes it out of its transient registry,
        /// with its related transients when _destroyRelations is true.
        /// </summary>
        bool remove(ITransient _item, bool _destroyItem = true, bool _destroyRelations = true);

        /// <summary>
        /// The stored list itself, in insertion order.
        /// </summary>
        List<ITransient> getItems();
    }
}
