/*
 * Keeps a server-side registry of construction items. Each added record becomes a spawned
 * networked prefab with its build steps filled in, tracked by record id in spawnedObjects. When an
 * item reports a part deployed, a highlighted clone is spawned and tracked per item and part key
 * in spawnedParts. Attaching that part records it, destroys the clone and pushes the updated
 * record to the item. On completion the owner callback runs, the record and its objects are
 * removed, and clients hide the loading area. The setters must run before records are added or
 * loaded, since deploying reads the prefab database and clone prefab.
 */
using System;
using System.Collections.Generic;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Quantum.Utils;
using QuickOutlineExtensions;
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
    public class ConstructionSystemInventory : LocalInventorySystem, IConstructionItemListener {
        #region Fields
        /// <summary>
        /// Resolves a record's persistent id to the prefab spawned for it; it must be set before
        /// any add or loadConstructions call.
        /// </summary>
        private DatabaseConstructionItem databaseConstructionItem;
        /// <summary>
        /// Container prefab that wraps each deployed part. It must carry a
        /// ConstructionCloneObjectStrategy component, which onClonePartDeployed looks up and calls.
        /// </summary>
        private GameObject clonePartPrefab;
        private Action<IConstructionItem> actionOnItemConstructed;
        private Action<IConstructionItem> actionOnNewItemStartServer;
        private IConstructionLoadingDock loadingDock;

        /// <summary>
        /// Maps record id to the spawned item object. It is filled on deploy or load and cleared on
        /// remove, and every lookup by id goes through it.
        /// </summary>
        private readonly Dictionary<int, GameObject> spawnedObjects = new Dictionary<int, GameObject>();
        /// <summary>
        /// Maps record id to a map of part key to spawned clone. One item can therefore have
        /// several clones awaiting attachment at once.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, GameObject>> spawnedParts = new Dictionary<int, Dictionary<int, GameObject>>();
        #endregion
        
        
        
        #region Setter
        public void setDatabaseConstructionItem(DatabaseConstructionItem _databaseConstructionItem) {
            databaseConstructionItem = _databaseConstructionItem;
        }

        public void setClonePartPrefab(GameObject _clonePartPrefab) {
            clonePartPrefab = _clonePartPrefab;
        }

        public void setActionOnItemConstructed(Action<IConstructionItem> _actionOnItemConstructed) {
            actionOnItemConstructed = _actionOnItemConstructed;
        }

        public void setActionOnNewItemStartServer(Action<IConstructionItem> _actionOnNewItemStartServer) {
            actionOnNewItemStartServer = _actionOnNewItemStartServer;
        }
        
        public void setLoadingDock(IConstructionLoadingDock _loadingDock) {
            loadingDock = _loadingDock;
        }
        #endregion
        


        #region Public Methods
        /// <summary>
        /// Only the server restores saved records, and only when the ConstructionItemTransient
        /// store holds any; on a client this does nothing.
        /// </summary>
        public void loadConstructions() {
            if(isServer && Transient<ConstructionItemTransient>.isNotEmpty()) {
                foreach(KeyValuePair<int, ITransient> instance in Transient<ConstructionItemTransient>.getInstances()) {
                    server_loadConstruction(instance.Value);
                }
            }
        }
        #endregion
        
        
        
        #region Private Methods
        /// <summary>
        /// Restores a saved record without rebuilding its steps, since the steps already live in
        /// the record.
        /// </summary>
        private void server_loadConstruction(ITransient _item) {
            // Calls the base add directly, because the overridden add would deploy a second object
            // and append the steps again.
            base.add(_item, true);

            IConstructionItemTransient itemTransient = (IConstructionItemTransient)_item;
            int idPersistent = itemTransient.getPersistentId();
            GameObject prefab = databaseConstructionItem.getPrefab(idPersistent);
            
            var position = itemTransient.getPosition();
            var rotation = itemTransient.getRotation();
            GameObject itemGo = Instantiate(prefab, position, rotation);
            IConstructionItem item = itemGo.GetComponentInChildren<IConstructionItem>();
            item.setActionOnClonePartDeployed(onClonePartDeployed);
            item.setActionOnCompleted(server_onItemConstructed);
            item.setConstructionItemListener(this);
            item.setData(itemTransient);
            
            NetworkServer.Spawn(itemGo);
            spawnedObjects[itemTransient.getId()] = itemGo;
        }

        /// <summary>
        /// Every added record is stored first and then deployed, so the inventory entry exists
        /// before the object spawns.
        /// </summary>
        public override void add(ITransient _item, bool _sendRelations = false) {
            base.add(_item, _sendRelations);
            
            server_deployItem(_item);
        }

        /// <summary>
        /// Captures the id before the base removal. Only when the base reports success are the
        /// spawned item and its clone parts torn down; a false result leaves all objects in place.
        /// </summary>
        public override bool remove(ITransient _item, bool _destroyItem = true, bool _destroyRelations = true) {
            int idItem = _item.getId();
            
            if(base.remove(_item, _destroyItem, _destroyRelations)) {
                NetworkServer.Destroy(spawnedObjects[idItem]);
                
                server_destroyItemParts(idItem);
                
                spawnedObjects.Remove(idItem);
                return true;
            }
            
            return false;            
        }
        
        /// <summary>
        /// Destroys the networked clones still waiting for attachment under the item; clones
        /// already attached were taken out of the map in server_attachPart.
        /// </summary>
        private void server_destroyItemParts(int _itemId) {
            if(spawnedParts.TryGetValue(_itemId, out Dictionary<int, GameObject> parts)) {
                foreach(var part in parts) {
                    NetworkServer.Destroy(part.Value);
                }
            }
        }
      
        [Server]
        private void server_deployItem(ITransient _item) {
            IConstructionItemTransient itemTransient = (IConstructionItemTransient)_item;
            int idPersistent = itemTransient.getPersistentId();
            GameObject prefab = databaseConstructionItem.getPrefab(idPersistent);

            var position = itemTransient.getPosition();
            var rotation = itemTransient.getRotation();
            GameObject itemGo = Instantiate(prefab, position, rotation);
            IConstructionItem item = itemGo.GetComponentInChildren<IConstructionItem>();
            // Steps are written into the record before setData, so the item receives its full step
            // list on first assignment.
            itemTransient = server_initConstructionSteps(itemTransient, item.getSteps());            
            
            // Same wiring as when loading: deployed parts, completion and start-up events all
            // route back to this inventory.
            item.setActionOnClonePartDeployed(onClonePartDeployed);
            item.setActionOnCompleted(server_onItemConstructed);
            item.setConstructionItemListener(this);            
            item.setData(itemTransient);

            NetworkServer.Spawn(itemGo);
            spawnedObjects[itemTransient.getId()] = itemGo;
        }

        [Server]
        private void server_onItemConstructed(IConstructionItem _constructionItem) {
            // The owner callback runs before removal, so it can still read the item's record, such
            // as its position.
            actionOnItemConstructed?.Invoke(_constructionItem);
            // Removing the record destroys the item and any clones still waiting.
            remove(_constructionItem.getData(), true, true);
            rpcHideLoadingArea();
        }

        [ClientRpc]
        private void rpcHideLoadingArea() {
            if(loadingDock == null) {
                return;
            }
            
            loadingDock.hidePartLoadingArea();
        }

        /// <summary>
        /// Wraps the deployed part in a new clone container at the same pose, so the part moves
        /// with the container.
        /// </summary>
        private void onClonePartDeployed(IConstructionItem _constructionItem, IConstructionPart _constructionPart) {
            GameObject cloneObject = _constructionPart.getGameObject();
            GameObject clonePart = Instantiate(clonePartPrefab, cloneObject.transform.position, cloneObject.transform.rotation);
            cloneObject.transform.SetParent(clonePart.transform);

            // Merges the part's meshes and colliders onto the container so it is handled and
            // outlined as one object.
            AutoMeshCollider.combineMeshesAndColliders(clonePart, true);

            var outline = clonePart.AddComponent<Outline>();
            outline.setupWithDefaultOutlineConfig();
            clonePart.GetComponent<ConstructionCloneObjectStrategy>().setConstructionInventory(this);

            // Shows the dock's part area on every client while a clone waits to be attached.
            rpcShowLoadingArea();

            // Example: part key 3 of item 7 is stored at spawnedParts[7][3]; a second clone with
            // the same key replaces the stored reference.
            int idItem = _constructionItem.getData().getId();
            int partKey = _constructionPart.getPartKey();
            if(!spawnedParts.TryGetValue(idItem, out Dictionary<int, GameObject> parts)) {
                spawnedParts.Add(idItem, new Dictionary<int, GameObject>());
                parts = spawnedParts[idItem];
            }
            
            parts[partKey] = clonePart;
            
            // Spawned last, after parenting, mesh merging and component setup are done.
            NetworkServer.Spawn(clonePart);
        }

        [ClientRpc]
        private void rpcShowLoadingArea() {
            if(loadingDock == null) {
                return;
            }
            
            loadingDock.showPartLoadingArea();
        }

        /// <summary>
        /// Numbers the item's steps and copies each one into the record as a step transient, then
        /// returns the same record.
        /// </summary>
        private IConstructionItemTransient server_initConstructionSteps(
            IConstructionItemTransient _itemTransient, 
            List<ConstructionStepPersistent> _steps) {
            // Keys follow list order from 1: with three steps the parts get keys 1, 2 and 3. All
            // keys are set before the second loop because a prerequisite may point at a later
            // step's part.
            for(int i = 0; i < _steps.Count; i++) {
                _steps[i].getConstructionPart().setPartKey(i + 1);
            }
                                
            foreach(ConstructionStepPersistent step in _steps) {
                // A blank step transient, filled below with its part key and the prerequisite
                // keys.
                IConstructionStepTransient stepTransient = Transient<ConstructionStepTransient>.make((JObject)null, false);
                
                int partKey = step.getConstructionPart().getPartKey();
                stepTransient.setPartKey(partKey);                
                
                List<int> prerequisites = new List<int>();
                // Prerequisites are stored as the part keys set in the loop above, not as object
                // references.
                foreach(IConstructionPart part in step.getPrerequisites()) {                    
                    int prerequisite = part.getPartKey();
                    prerequisites.Add(prerequisite);
                }
                                
                stepTransient.setPrerequisites(prerequisites);
                _itemTransient.addStep(stepTransient);
            }
            
            return _itemTransient;
        }

        /// <summary>
        /// Any client may call this without authority over the inventory; the work itself runs on
        /// the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdAttachPart(NetworkIdentity _item, int _partKey) {
            server_attachPart(_item, _partKey);
        }

        [Server]
        private void server_attachPart(NetworkIdentity _item, int _partKey) {
            IConstructionItem item = _item.GetComponent<IConstructionItem>();
            // Ignores objects that carry no construction item.
            if(item == null) {
                return;
            }
            
            IConstructionItemTransient data = item.getData();
            // Attaching twice does nothing, so repeated commands for the same key change nothing.
            if(data.isPartAttached(_partKey)) {
                return;
            }
            
            data.addPart(_partKey);

            // Removes the waiting clone for this key, if one was spawned, so it cannot be attached
            // again.
            if(spawnedParts.TryGetValue(data.getId(), out Dictionary<int, GameObject> parts)) {
                if(parts.TryGetValue(_partKey, out GameObject part)) {
                    NetworkServer.Destroy(part);
                    parts.Remove(_partKey);
                }
            }
            
            // Tells the item to remove its own deployed copy of the part on clients.
            item.rpcDestroyDeployedPartToAttach(_partKey);
            // Stores the changed record; through the update override this also pushes it to the
            // spawned item.
            update(data, true);
        }

        [Server]
        public override ITransient update(ITransient _item, bool _sendRelations = false) {
            ITransient transient = base.update(_item, _sendRelations);
            server_updateConstructionItem((IConstructionItemTransient)transient);
            return transient;
        }

        [Server]
        private void server_updateConstructionItem(IConstructionItemTransient _itemData) {
            int idItem = _itemData.getId();
            // Records with no spawned object are stored without notifying any item.
            if(!spawnedObjects.ContainsKey(idItem)) {
                return;
            }
            
            IConstructionItem constructionItem = spawnedObjects[idItem].GetComponent<IConstructionItem>();
            if(constructionItem != null) {
                constructionItem.server_setData(_itemData);
            }
        }

        /// <summary>
        /// Returns the item of the first stored record that has a spawned object with an
        /// IConstructionItem, or null. Finished items are removed on completion, so any stored
        /// record belongs to an unfinished item.
        /// </summary>
        [Server]
        public IConstructionItem server_getIncompleteItem() {
            var transients = getItems();

            for(int i = 0; i < transients.Count; i++) {
                int idFarm = transients[i].getId();
                if(spawnedObjects.TryGetValue(idFarm, out GameObject go) && go.TryGetComponent(out IConstructionItem constructionItem)) {
                    return constructionItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the part components of the clones still waiting under the item. An unknown id
        /// gives an empty list, never null.
        /// </summary>
        [Server]
        public List<IConstructionPart> server_getPartsByItem(int _itemId) {
            List<IConstructionPart> constructionParts = new List<IConstructionPart>();
            if(spawnedParts.TryGetValue(_itemId, out Dictionary<int, GameObject> parts)) {                
                foreach(var part in parts) {
                    IConstructionPart constructionPart = part.Value.GetComponentInChildren<IConstructionPart>();
                    constructionParts.Add(constructionPart);
                }
            }
            
            return constructionParts;
        }

        /// <summary>
        /// Returns null when the id has no spawned object or that object lacks an
        /// IConstructionItem.
        /// </summary>
        public IConstructionItem server_getItemById(int _itemId) {
            if(spawnedObjects.TryGetValue(_itemId, out GameObject go) && go.TryGetComponent(out IConstructionItem constructionItem)) {
                return constructionItem;
            }
            
            return null;
        }
        #endregion



        #region IConstructionItemListener implementation
        /// <summary>
        /// Forwards the item start event to the owner callback, if one is set.
        /// </summary>
        public void onConstructionItemStartServer(ConstructionItem _constructionItem) {
            actionOnNewItemStartServer?.Invoke(_constructionItem);
        }
        #endregion
    }
}
