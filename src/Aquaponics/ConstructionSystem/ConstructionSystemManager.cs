/*
 * Sets up the construction inventory on the same GameObject and connects it with the loading dock
 * and the prefab database. A client asks to deploy an item type on the dock. The server re-checks
 * that the dock is clear, creates a record at the dock pose and adds it to the inventory, which
 * spawns the item. On start the database is loaded before saved constructions are restored.
 * Finished items are reported outward as persistent id, position and rotation, and new items
 * started on the server are passed to registered listeners.
 */
using System;
using System.Collections.Generic;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.ConstructionSystem {
    public class ConstructionSystemManager : QuantumNetworkBehaviour {
        #region Fields
        [SerializeField] private DatabaseConstructionItem databaseConstructionItem;
        [SerializeField] private GameObject clonePartPrefab;
        /// <summary>
        /// Serialized as the concrete dock and read through the interface in loadingDock; onAwake
        /// expects it to be assigned.
        /// </summary>
        [SerializeField] private ConstructionLoadingDock loadingDockTransform;
        
        /// <summary>
        /// Receivers of new-item notifications. Duplicates are allowed, and each entry gets one
        /// call per new item.
        /// </summary>
        private readonly List<IConstructionSystemListener> constructionSystemListeners = new List<IConstructionSystemListener>();
        
        private ConstructionSystemInventory constructionInventory;
        private InputAction raycastDropAction;
        private IConstructionLoadingDock loadingDock;

        /// <summary>
        /// Owner callback for finished items, receiving the record's persistent id, position and
        /// rotation.
        /// </summary>
        private Action<int, Vector3, Quaternion> actionOnItemConstructed;
        #endregion



        #region Main Thread
        /// <summary>
        /// Hides the dock's part area at start and wires the inventory, which must be on the same
        /// GameObject.
        /// </summary>
        protected override void onAwake() {
            base.onAwake();
            
            loadingDock = loadingDockTransform;
            loadingDock.hidePartLoadingArea();
            
            constructionInventory = GetComponent<ConstructionSystemInventory>();
            constructionInventory.setDatabaseConstructionItem(databaseConstructionItem);
            constructionInventory.setClonePartPrefab(clonePartPrefab);
            constructionInventory.setActionOnItemConstructed(onItemConstructed);
            constructionInventory.setActionOnNewItemStartServer(onNewItemStartServer);
            constructionInventory.setLoadingDock(loadingDock);
        }
        
        public override void OnStartClient() {
            base.OnStartClient();
            
            raycastDropAction = InputManager.Player.RaycastDropPosition;
            raycastDropAction.Enable();
            
            // Prefab ids are taken as 1 to getCount, so three entries look up ids 1, 2 and 3.
            // Registering them lets clients spawn the items the server spawns; ids with no prefab
            // are skipped.
            for(int i = 0; i < databaseConstructionItem.getCount(); i++) {
                GameObject item = databaseConstructionItem.getPrefab(i + 1);
                if(item != null) {
                    NetworkClient.RegisterPrefab(item);
                }                
            }
        }

        /// <summary>
        /// The restore waits for the database load, since deploying a record resolves its prefab
        /// through the database.
        /// </summary>
        protected override async void onStart() {
            base.onStart();
            
            await databaseConstructionItem.load();
            
            // On a client this call does nothing, because loadConstructions only acts on the
            // server.
            constructionInventory.loadConstructions();
        }
        #endregion
        
        
        
        #region Public Methods
        /// <summary>
        /// Fails when no dock is set or an object with a ConstructionItem already overlaps the
        /// dock. This allows only one item on the dock at a time.
        /// </summary>
        public bool isLoadingDockSpaceAvailable() {
            if(loadingDock == null) {
                Debug.LogWarning("Loading Dock for construction system is null!");
                return false;
            }
            
            if(loadingDock.isExistItem<ConstructionItem>()) {
                Debug.LogWarning("There is still an unfinished growbed on the Loading Dock!");
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Checked locally first to avoid sending a command the server would refuse anyway.
        /// </summary>
        public void deployItemOnLoadingDock(int _idPersistent) {
            if(!isLoadingDockSpaceAvailable()) {                
                return;
            }
            
            var deployTransform = loadingDock.getDeployTransform();
            var position = deployTransform.position;
            var rotation = deployTransform.rotation;
            // The server ignores the sent position and rotation and uses its own dock transform.
            cmdDeployItem(_idPersistent, position, rotation);
        }
        
        public void setActionOnItemConstructed(Action<int, Vector3, Quaternion> _actionOnItemConstructed) {
            actionOnItemConstructed = _actionOnItemConstructed;
        }
        
        /// <summary>
        /// Turns the finished item's record into plain values for the owner callback.
        /// </summary>
        private void onItemConstructed(IConstructionItem _constructionItem) {
            IConstructionItemTransient itemData = _constructionItem.getData();
            int idPersistent = itemData.getPersistentId();
            Vector3 position = itemData.getPosition();
            Quaternion rotation = itemData.getRotation();
            actionOnItemConstructed?.Invoke(idPersistent, position, rotation);
        }
        
        private void onNewItemStartServer(IConstructionItem _constructionItem) {
            foreach(IConstructionSystemListener listener in constructionSystemListeners) {
                listener.notifyNewConstructionItem(_constructionItem);
            }
        }
        #endregion

        
        
        #region Commands
        /// <summary>
        /// Runs on the server and may be called by any client.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmdDeployItem(int _idTypeItem, Vector3 _position, Quaternion _rotation) {
            // Rechecked on the server, since the client's check may be out of date.
            if(!isLoadingDockSpaceAvailable()) {
                return;
            }
            
            // Unknown item types are dropped without creating a record.
            if(databaseConstructionItem.getPrefab(_idTypeItem) == null) {
                return;
            }
            
            var deployTransform = loadingDock.getDeployTransform();
            IConstructionItemTransient itemTransient = databaseConstructionItem.createTransient<ConstructionItemTransient>(_idTypeItem, true);
            itemTransient.setPosition(deployTransform.position);
            itemTransient.setRotation(deployTransform.rotation);
            // Adding to the inventory stores the record and spawns the item with its steps.
            constructionInventory.add(itemTransient, true);
        }
        #endregion

        
        
        #region Server
        /// <summary>
        /// Only meaningful on the server, where the inventory tracks spawned items.
        /// </summary>
        public IConstructionItem getIncompleteItem() {
            return constructionInventory.server_getIncompleteItem();
        }

        /// <summary>
        /// Goes through the inventory command, so it also works when called from a client.
        /// </summary>
        private void attachPart(IConstructionItem _constructionItem, int _partKey) {
            constructionInventory.cmdAttachPart(_constructionItem.getNetIdentity(), _partKey);
        }

        private List<IConstructionPart> getPartsByItem(IConstructionItem _constructionItem) {
            return constructionInventory.server_getPartsByItem(_constructionItem.getData().getId());
        }

        /// <summary>
        /// Attaches one waiting clone part of the item, the first part that server_getPartsByItem
        /// returns. Does nothing when the id has no spawned item or no clone is waiting.
        /// </summary>
        public void autoAttachNextPart(int _itemId) {
            IConstructionItem constructionItem = constructionInventory.server_getItemById(_itemId);
            if(constructionItem == null) {
                return;
            }
            List<IConstructionPart> constructionParts = getPartsByItem(constructionItem);
            if(constructionParts.Count <= 0) {
                return;
            }
            IConstructionPart constructionPart = constructionParts[0];
            attachPart(constructionItem, constructionPart.getPartKey());
        }

        public bool server_isItemExists(int _itemId) {
            return constructionInventory.server_getItemById(_itemId) != null;
        }
                
        /// <summary>
        /// No duplicate check is made, so adding the same listener twice notifies it twice.
        /// </summary>
        public void addListener(IConstructionSystemListener _constructionSystemListener) {
            constructionSystemListeners.Add(_constructionSystemListener);
        }
        #endregion
    }
}
