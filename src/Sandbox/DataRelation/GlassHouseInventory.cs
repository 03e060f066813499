/*
 * Holds growbeds as a standalone inventory. On the server, each add, update and remove event is
 * forwarded to the GrowbedDeployer on the same object. On clients, the item and the current
 * growbed count are only logged. transferSubItems moves sub-items such as fish or plants from one
 * carrier to another. It then updates both carriers, each through its own inventory.
 */
using System.Collections.Generic;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;

namespace Sandbox.DataRelation
{
	public class GlassHouseInventory : LocalInventorySystem
	{
		private GrowbedDeployer growbedDeployer;

		public override void OnStartServer()
		{
			base.OnStartServer();
			// GrowbedDeployer must sit on the same GameObject; otherwise the handlers below hit a
			// null reference when an event fires.
			growbedDeployer = GetComponent<GrowbedDeployer>();

			/*
			 * For a standalone inventory system we listen to the events locally
			 */
			Server_OnAdd += _transient => { growbedDeployer.server_onItemAdded(_transient); };
			Server_OnUpdate += _transient => { growbedDeployer.server_onItemUpdated(_transient); };
			Server_OnRemove += _transient => { growbedDeployer.server_onItemRemoved(_transient); };
		}

		[Server]
		public virtual void transferSubItems(ICarrierTransient _parent, List<ITransient> _subItems, ICarrierTransient _target, IInventorySystem _targetInventory)
		{
			// Each sub-item is added to the target before it is removed from the parent. An empty
			// list moves nothing, but both updates below still run.
			foreach (ITransient sub in _subItems)
			{
				_target.addSubItem(sub);
				_parent.removeSubItem(sub);
			}

			// The parent is updated in this inventory and the target in the inventory passed in,
			// which may be a different one, such as the box's.
			update((ITransient)_parent);
			_targetInventory.update((ITransient)_target);
		}

		public override void OnStartClient()
		{
			base.OnStartClient();
			Client_OnAdd += clientOnAddItem;
			Client_OnUpdate += clientOnUpdateItem;
			Client_OnRemove += clientOnRemoveItem;
		}

		private void clientOnAddItem(ITransient _transient)
		{
			Debug.Log("Item added: " + _transient.toJsonString());
			Debug.Log("Growbed.count(): " + Transient<Data.Growbed>.count());
		}

		private void clientOnUpdateItem(ITransient _transient)
		{
			Debug.Log("Item updated: " + _transient.toJsonString());
			Debug.Log("Growbed.count(): " + Transient<Data.Growbed>.count());
		}

		private void clientOnRemoveItem(ITransient _transient)
		{
			Debug.Log("Item removed: " + _transient.toJsonString());
			Debug.Log("Growbed.count(): " + Transient<Data.Growbed>.count());
		}
	}
}
