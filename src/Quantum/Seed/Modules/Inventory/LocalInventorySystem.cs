using System;
using System.Collections.Generic;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.Inventory
{
    /// <summary>
    /// Inventory of one networked object, kept on the server. add, update and remove change the
    /// list, raise the Server_ event and send the item to every client, which raises the Client_
    /// event (only once the object is spawned for clients). On a host the local client receives
    /// the server's own instance, relations included; _sendRelations is the caller's wish that a
    /// remote client get the relations too, which only matters where a remote client exists.
    /// </summary>
    public class LocalInventorySystem : QuantumNetworkBehaviour, IInventorySystem
    {
        protected readonly List<ITransient> items = new List<ITransient>();

        public event Action<ITransient> Server_OnAdd;
        public event Action<ITransient> Server_OnUpdate;
        public event Action<ITransient> Server_OnRemove;
        public event Action<ITransient> Client_OnAdd;
        public event Action<ITransient> Client_OnUpdate;
        public event Action<ITransient> Client_OnRemove;

        /// <summary>
        /// Adding an item already held (same type and id) puts it in place of the stored one; the
        /// events are raised again.
        /// </summary>
        [Server]
        public virtual void add(ITransient _item, bool _sendRelations = false)
        {
            int _index = indexOf(_item);
            if (_index >= 0)
            {
                items[_index] = _item;
            }
            else
            {
                items.Add(_item);
            }

            Server_OnAdd?.Invoke(_item);
            rpcOnAdd(_item);
        }

        [Server]
        public virtual ITransient update(ITransient _item, bool _sendRelations = false)
        {
            int _index = indexOf(_item);
            if (_index < 0)
            {
                UnityEngine.Debug.LogWarning($"[INVENTORY] {name}: update of an item it does not hold ({_item?.GetType().Name} {_item?.getId()})");
                return null;
            }

            items[_index] = _item;
            Server_OnUpdate?.Invoke(_item);
            rpcOnUpdate(_item);
            return _item;
        }

        [Server]
        public virtual bool remove(ITransient _item, bool _destroyItem = true, bool _destroyRelations = true)
        {
            int _index = indexOf(_item);
            if (_index < 0)
            {
                return false;
            }

            items.RemoveAt(_index);
            if (_destroyItem)
            {
                _item.destroy(_destroyRelations);
            }

            Server_OnRemove?.Invoke(_item);
            rpcOnRemove(_item);
            return true;
        }

        public List<ITransient> getItems()
        {
            return items;
        }

        protected int indexOf(ITransient _item)
        {
            if (_item == null)
            {
                return -1;
            }

            int _index = items.IndexOf(_item);
            if (_index >= 0)
            {
                return _index;
            }

            return items.FindIndex(_held => _held != null && _held.GetType() == _item.GetType() && _held.getId() == _item.getId());
        }

        [ClientRpc]
        private void rpcOnAdd(ITransient _item)
        {
            if (shouldReceive())
            {
                client_onAdd(_item);
            }
        }

        [ClientRpc]
        private void rpcOnUpdate(ITransient _item)
        {
            if (shouldReceive())
            {
                client_onUpdate(_item);
            }
        }

        [ClientRpc]
        private void rpcOnRemove(ITransient _item)
        {
            if (shouldReceive())
            {
                client_onRemove(_item);
            }
        }

        /// <summary>
        /// Whether this process takes the change sent by the server: a ClientRpc reaches only the
        /// clients of a spawned object.
        /// </summary>
        protected virtual bool shouldReceive()
        {
            return isClient;
        }

        protected virtual void client_onAdd(ITransient _item)
        {
            Client_OnAdd?.Invoke(_item);
        }

        protected virtual void client_onUpdate(ITransient _item)
        {
            Client_OnUpdate?.Invoke(_item);
        }

        protected virtual void client_onRemove(ITransient _item)
        {
            Client_OnRemove?.Invoke(_item);
        }
    }
}
