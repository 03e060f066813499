using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Inventory
{
    /// <summary>
    /// Inventory whose list every client keeps too: a client that is not the server applies each
    /// change it receives to its own list before raising the Client_ event. On a host the list is
    /// the server's.
    /// </summary>
    public class SharedOnlineInventorySystem : LocalInventorySystem
    {
        protected override void client_onAdd(ITransient _item)
        {
            if (!isServer)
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
            }

            base.client_onAdd(_item);
        }

        protected override void client_onUpdate(ITransient _item)
        {
            if (!isServer)
            {
                int _index = indexOf(_item);
                if (_index >= 0)
                {
                    items[_index] = _item;
                }
            }

            base.client_onUpdate(_item);
        }

        protected override void client_onRemove(ITransient _item)
        {
            if (!isServer)
            {
                int _index = indexOf(_item);
                if (_index >= 0)
                {
                    items.RemoveAt(_index);
                }
            }

            base.client_onRemove(_item);
        }
    }
}
