/*
 * Runs a networked shared inventory of growbeds, in which clients send commands and the server
 * carries them out. Adding builds a Growbed from the database by persistent id, gives it a
 * position, a random code, fish and plants, then spawns its prefab and records the instance in
 * spawnedObjects under the transient's id. Updating and removing look up that dictionary, so ids
 * missing from it are ignored on the network side. setItemsDatabase must be called before any add,
 * because itemsDatabase is assigned nowhere else. Clients only log the add, update and remove
 * events they receive.
 */
using System.Linq;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Sandbox.DataRelation.Old
{
    public class ItemRegistrar : SharedOnlineInventorySystem
    {
        /// <summary>
        /// Maps each transient id to the GameObject spawned for it on the server. Entries are added
        /// in server_deployItem and removed in server_removeItem.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, GameObject> spawnedObjects = new ();
        private GrowbedDatabase itemsDatabase;
        
        /// <summary>
        /// Deployable Item가 배치되기 직전에 실행됩니다.
        /// </summary>
        /// <param name="DeployableItem">배치되는 DeployableItem</param>
        public event System.Action<DeployableItem> OnBeforeItemDeployed;

        public override void OnStartClient()
        {
            base.OnStartClient();
            
            // The three handlers are attached each time the client starts, and each one only logs
            // the transient as JSON.
            Client_OnAdd += clientOnAddItem;
            Client_OnUpdate += clientOnUpdateItem;
            Client_OnRemove += clientOnRemoveItem;
        }

        private void clientOnRemoveItem(ITransient _transient)
        {
            Debug.Log($"Item removed: {_transient.toJsonString()}");
        }

        private void clientOnUpdateItem(ITransient _transient)
        {
            Debug.Log($"Item updated: {_transient.toJsonString()}");
        }

        private void clientOnAddItem(ITransient _transient)
        {
            Debug.Log($"Item added: {_transient.toJsonString()}");
        }
        
        /// <summary>
        /// Setting requiresAuthority to false lets any connected client call this command, not only
        /// the client that owns this object.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdAddItem(int _persistentId, Vector3 _position)
        {
            var _transient = itemsDatabase.createTransient<Growbed>(_persistentId);
            
            Debug.Log($"_persistentId: {_persistentId}");
            Debug.Log($"_transient.getId(): {_transient.getId()}");
            Debug.Log($"_transient.toMultiplayerJson(): {_transient.toMultiplayerJson()}");
            
            _transient.setPosition(_position);
            _transient.setRandomCode();
            
            // Fish and plants are attached before deployment, so the spawned object gets the
            // growbed with its sub-items already in place.
            appendRandomFish(_transient);
            appendRandomPlants(_transient);
            
            // Deployment runs before add, so the spawned instance is already in spawnedObjects
            // when the inventory records the item.
            server_deployItem(_transient);
            add(_transient);
        }

        private void appendRandomFish(Growbed _growbed)
        {
            // Integer Random.Range excludes 20, so each growbed gets 1 to 19 fish;
            // appendRandomPlants draws its own count from the same range.
            int _randomCount = UnityEngine.Random.Range(1, 20);
            for (int _index = 0; _index < _randomCount; _index++)
            {
                _growbed.addFish(Fish.make());
            }
        }

        private void appendRandomPlants(Growbed _growbed)
        {
            int _randomCount = UnityEngine.Random.Range(1, 20);
            for (int _index = 0; _index < _randomCount; _index++)
            {
                _growbed.addPlant(Plant.make());
            }
        }

        [Command(requiresAuthority = false)]
        public void cmdUpdateItem(int _itemId, ITransient _transient)
        {
            // The cast throws InvalidCastException if the received transient is not a Growbed.
            server_updateItem(_itemId, (Growbed) _transient);
        }

        [Command(requiresAuthority = false)]
        public void cmdRemoveItem(int _itemId)
        {
            // The network object is destroyed first; then the inventory entry with the same id is
            // removed and destroyed if it exists, so an id missing from either place is skipped
            // there.
            server_removeItem(_itemId);

            var _transient = getItems().FirstOrDefault(_item => _item.getId() == _itemId);
            if (_transient != null)
            {
                remove(_transient, _destroyItem: true);
            }
        }

        [Server]
        public void server_updateItem(int _itemId, Growbed _transient)
        {
            // When no object was spawned for this id, the method returns early and the inventory
            // is not updated either.
            if (!spawnedObjects.ContainsKey(_itemId))
            {
                return;
            }
            
            // The new data goes to the spawned object's DeployableItem before the inventory entry
            // is updated.
            spawnedObjects[_itemId].GetComponent<DeployableItem>().server_setData(_transient);
            
            update(_transient);

            Debug.Log($"spawnedItem: {NetworkServer.spawned.Count}");
            Debug.Log($"spawnedObjects: {spawnedObjects.Count}");
            Debug.Log($"ItemTransientCount: {Growbed.count()}");
        }
        
        [Server]
        private void server_removeItem(int _itemId)
        {
            if (!spawnedObjects.ContainsKey(_itemId))
            {
                return;
            }
            
            // NetworkServer.Destroy removes the object on the server and on its clients, and the
            // dictionary entry is then dropped so that the dictionary matches the spawned objects.
            NetworkServer.Destroy(spawnedObjects[_itemId]);
            spawnedObjects.Remove(_itemId);
            
            Debug.Log($"spawnedItem: {NetworkServer.spawned.Count}");
            Debug.Log($"spawnedObjects: {spawnedObjects.Count}");
            Debug.Log($"ItemTransientCount: {Growbed.count()}");
        }

        [Server]
        private void server_deployItem(ITransient _transient)
        {
            Growbed _itemTransient = (Growbed)_transient;
            
            Debug.Log($"_itemTransient.getPersistentId(): {_itemTransient.getPersistentId()}");
            
            // The growbed's persistent id selects the definition whose prefab is instantiated.
            GameObject _instance = Instantiate(itemsDatabase.find(_itemTransient.getPersistentId()).getPrefab().gameObject);
            
            var _deployableItem = _instance.GetComponent<DeployableItem>();
            // Data is set and OnBeforeItemDeployed is raised before NetworkServer.Spawn, so
            // subscribers can act on the item before clients receive it.
            _deployableItem.server_setData((Growbed)_transient);
            
            OnBeforeItemDeployed?.Invoke(_deployableItem);
            
            NetworkServer.Spawn(_instance);
            // The indexer replaces any instance stored earlier under the same id.
            spawnedObjects[_transient.getId()] = _instance;
            
            Debug.Log($"spawnedItem: {NetworkServer.spawned.Count}");
            Debug.Log($"spawnedObjects: {spawnedObjects.Count}");
            Debug.Log($"ItemTransientCount: {Growbed.count()}");
        }
        
        public void setItemsDatabase(GrowbedDatabase _itemsDatabase)
        {
            itemsDatabase = _itemsDatabase;
        }
        
        /// <summary>
        /// 현재 서버에 소환된 오브젝트를 반환합니다. (Id, DataObject의 GameObject) 쌍으로 Pair에 있습니다.
        /// </summary>
        /// <returns>현재 서버에 소환된 오브젝트를 반환합니다.</returns>
        public System.Collections.Generic.Dictionary<int, GameObject> getSpawnedObjects()
        {
            // This returns the live dictionary, not a copy, so changes made by the caller alter
            // this registrar's tracking.
            return spawnedObjects;
        }
    }
}
