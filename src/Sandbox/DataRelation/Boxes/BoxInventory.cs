/*
 * Inventory that holds Box transients and pairs each added item with a spawned InteractableBox
 * view. A client calls cmdDeployBox, and the server creates a Box only if no view exists yet. add
 * registers the item, spawns the prefab at the origin and pushes the data to the view. update
 * forwards the changed item to the current view, and clients only log add, update and remove
 * events.
 */
using System.Linq;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using UnityEngine;

namespace Sandbox.DataRelation.Boxes
{
    public class BoxInventory : LocalInventorySystem
    {
        [SerializeField]
        private InteractableBox boxPrefab;
        
        private InteractableBox box;


        /// <summary>
        /// requiresAuthority = false lets any connected client invoke this command, not only the
        /// object's owner.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdDeployBox()
        {
            server_deployBox();
        }
        
        // server only
        [Server]
        private void server_deployBox()
        {
            // The view field doubles as the already-deployed check, so a repeated deploy request
            // does nothing.
            if (box != null)
                return;

            var _box = Transient<Box>.make(null, true);
            add(_box);
        }
        
        public override void add(ITransient _item, bool _sendRelations = true)
        {
            base.add(_item, _sendRelations);
            
            GameObject _boxObject = Instantiate(boxPrefab.gameObject, Vector3.zero, Quaternion.identity);
            // Each add replaces this field, so after several adds, update reaches only the most
            // recently spawned view.
            box = _boxObject.GetComponent<InteractableBox>();
            NetworkServer.Spawn(_boxObject);
            // Spawning first means the object exists on clients before server_setData sends its
            // ClientRpc.
            box.server_setData(_item);
            
            Debug.Log("add: " + getItems().FirstOrDefault());
            Debug.Log("Box.count: " + Transient<Box>.count());
        }
        
        public override ITransient update(ITransient _item, bool _sendRelations = true)
        {
            var _result = base.update(_item, _sendRelations);
            
            Debug.Log("Box Inventory Update: " + _sendRelations);
            Debug.Log(_result.toMultiplayerJson());
            
            Debug.Log(box);
            
            if (box != null)
                box.server_setData(_result);
            
            return _result;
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
            Debug.Log("Item added: " + _transient.toMultiplayerJson());
            Debug.Log("Box.count(): " + Transient<Box>.count());
        }

        private void clientOnUpdateItem(ITransient _transient)
        {
            Debug.Log("Item updated: " + _transient.toMultiplayerJson());
            Debug.Log("Box.count(): " + Transient<Box>.count());
        }

        private void clientOnRemoveItem(ITransient _transient)
        {
            Debug.Log("Item removed: " + _transient.toMultiplayerJson());
            Debug.Log("Box.count(): " + Transient<Box>.count());
        }
    }
}
