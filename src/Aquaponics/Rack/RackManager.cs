/*
 * Keeps the server's record of every rack on top of a local inventory whose items are the racks'
 * transients. initRack loads the rack database, then on the server rebuilds racks from saved
 * transients or, on a fresh game, from placed templates, and destroys the templates either way.
 * Each rack goes through setRackFields, which adds its transient to the inventory, applies its
 * stored pose and makes this manager its hold, focus and pick-up listener. Those events are
 * forwarded to the mediator. Commodity, price and customer changes edit a transient, push it with
 * update and hand it back to its rack object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Commodity;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Aquaponics.Rack.Data;
using Mirror;
using QuantumModules.BatchLoads;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Inventory;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;

namespace Aquaponics.Rack
{
    /// <summary>
    /// The RackManager is managing every rack in the game, (like where it is, what it stores) as well as the Rack logic.
    /// </summary>
    public class RackManager : LocalInventorySystem, IRackObjectHoldListener, IRackObjectFocusMessage,
        IRackPickedUpChangedListener, IRackDockChangedListener
    {
        /// <summary>
        /// Source of rack prefabs and transients; initRack awaits its load before any lookup by
        /// persistent id.
        /// </summary>
        [SerializeField] private DatabaseRack databaseRack;

        /// <summary>
        /// Only returned by getRackBag; it is not in rackObjects, so the list-wide operations here
        /// do not touch it.
        /// </summary>
        [SerializeField] private RackObject rackBagObject;

        [SerializeField] private Transform rackParent;
        [SerializeField] private RackDock rackDock;

        /// <summary>
        /// Shown while a rack is picked up and hidden when it is put down, through
        /// onRackPickedUpChanged.
        /// </summary>
        [SerializeField] private List<AreaBlocker> areaBlockers;

        /// <summary>
        /// Scene objects that supply a persistent id and pose when no save data exists; all are
        /// destroyed once initRack runs on the server.
        /// </summary>
        [SerializeField] private List<GameObject> initialRackTemplates;
        
        /// <summary>
        /// Tracked rack components, filled by addRackObject and trimmed by server_deleteRack;
        /// lookups by id or customer scan this list.
        /// </summary>
        private readonly List<RackObject> rackObjects = new();
        /// <summary>
        /// Decides whether a rack can be held or filled and receives forwarded events; until
        /// setHoldListener is called, most forwards do nothing.
        /// </summary>
        private IRackManagerMediator mediator;

        protected override void onStart()
        {
            base.onStart();
            // Registers for dock changes so the always-show-outline flag follows whichever rack is
            // docked.
            if (rackDock) rackDock.setListener(this);
        }

        public void setHoldListener(IRackManagerMediator _mediator)
        {
            mediator = _mediator;
        }

        /// <summary>
        /// Being async void, callers get control back at the first await, so racks appear only
        /// after the database load completes.
        /// </summary>
        public async void initRack()
        {
            await databaseRack.load();

            if (isServer)
            {
                Debug.Log("[Rack] isServer");
                // Saved rack transients take priority; templates are used only when there are
                // none.
                if (Transient<RackTransient>.isNotEmpty())
                {
                    Debug.Log("[Rack] loads save data");
                    loadRacks();
                }
                else
                {
                    Debug.Log("[Rack] no save data");
                    initRacksFromTemplates();
                }
                
                // Templates are destroyed whether or not they were used, so they never stay beside
                // the spawned racks.
                destroyRackTemplates();
            }
            else
            {
                Debug.Log("[Rack] not a server");
            }
        }

        private void initRacksFromTemplates()
        {
            // A template without a RackPersistentReference, or with no persistent set, is skipped
            // silently.
            foreach (GameObject rackTemplate in initialRackTemplates)
            {
                if (rackTemplate.TryGetComponent(out RackPersistentReference rackPersistentReference))
                {
                    RackPersistent rackPersistent = rackPersistentReference.persistent;
                    if (rackPersistent)
                    {
                        // Uses the template's world position and rotation; the returned rack is
                        // not needed here.
                        server_addRack(rackPersistent.getId(), rackTemplate.transform.position, rackTemplate.transform.rotation);
                    }
                }
            }
        }

        private void destroyRackTemplates()
        {
            foreach (GameObject rackTemplate in initialRackTemplates)
            {
                Destroy(rackTemplate);
            }
        }

        private void loadRacks()
        {
            Dictionary<int, ITransient> viewedRackTransients = Transient<RackTransient>.getInstances();
            // The 5 is passed to BatchLoadTransient; the first callback builds one rack per saved
            // transient and the second runs when loading completes.
            BatchLoadTransient batchLoadTransient = new(5);

            Debug.Log("[Rack] start load racks");
            batchLoadTransient.loadTransients(viewedRackTransients, _transient =>
                {
                    int persistentId = _transient.getPersistentId();
                    // Prefab is chosen by the saved persistent id; the pose comes from the
                    // transient in setRackFields, not from the prefab.
                    GameObject spawnedRack = Instantiate(databaseRack.getPrefab(persistentId), rackParent);
                    RackObject rackObject = spawnedRack.GetComponent<RackObject>();
                    RackTransient rackTransient = (RackTransient)_transient;
                    setRackFields(rackTransient, rackObject);
                    addRackObject(rackObject);
                    // Network spawn happens only after setRackFields has attached the transient
                    // and listeners.
                    NetworkServer.Spawn(spawnedRack);

                    // The saved outline flag marks the rack that was docked, so it is put back on
                    // the dock; that fires onRackDockRackObjectChanged, which sets the flag again
                    // and pushes an update.
                    if (rackTransient.isAlwaysShowOutline())
                    {
                        rackDock.setRackObject(rackObject);
                    }
                },
                () => { Debug.Log("[Rack] complete load racks"); });
        }
        
        #region Rack

        /// <summary>
        /// Initializes the transients of the existing racks and fills them with the given commodities.
        /// </summary>
        [Server]
        private void initRackTransient(Func<RackObject, List<ITransient>> _getInitCommoditiesOnRack)
        {
            // Outside an active server the call logs a warning and does nothing; each server-only
            // method below starts with the same guard.
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::initRackTransient(System.Func`2<Aquaponics.Rack.RackObject,System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient>>)' called when server was not active");
                return;
            }

            // For each tracked rack with a persistent, creates a new transient, fills it with the
            // commodities the callback returns for that rack, and attaches it through
            // setRackFields.
            foreach (RackObject rackObject in rackObjects)
            {
                if (rackObject.TryGetComponent(out RackPersistentReference rackPersistentReference))
                {
                    RackPersistent rackPersistent = rackPersistentReference.persistent;
                    if (rackPersistent != null)
                    {
                        RackTransient createdTransient = createTransient(rackPersistent);
                        List<ITransient> initCommoditiesOnRack = _getInitCommoditiesOnRack(rackObject);
                        pullCommoditiesIntoRack(createdTransient, initCommoditiesOnRack);
                        Debug.Log("initCommoditiesOnRack: " + createdTransient.getSubItems().Count);

                        setRackFields(createdTransient, rackObject);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns null when the dock already holds a rack, the id has no prefab, the prefab lacks
        /// a persistent, or the spawned object has no RackObject.
        /// </summary>
        [Server]
        public IRackObject server_addRack(int _persistentId, Vector3 _position, Quaternion _rotation)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'Aquaponics.Rack.IRackObject Aquaponics.Rack.RackManager::server_addRack(System.Int32,UnityEngine.Vector3,UnityEngine.Quaternion)' called when server was not active");
                return default;
            }
            
            // Adding any rack is blocked while the dock is occupied.
            if (rackDock.isHasRackObject()) return null;

            GameObject prefab = databaseRack.getPrefab(_persistentId);
            if (prefab == null || !prefab.TryGetComponent(out RackPersistentReference rackPersistentReference))
                return null;

            RackPersistent rackPersistent = rackPersistentReference.persistent;
            if (rackPersistent == null) return null;

            // Instantiates the persistent's own prefab; the database prefab above only supplies
            // the persistent reference.
            GameObject spawnedRackGo = Instantiate(rackPersistent.getPrefab(), rackParent);
            spawnedRackGo.transform.position = _position;
            spawnedRackGo.transform.rotation = _rotation;

            if (!spawnedRackGo.TryGetComponent(out RackObject rackObject)) return null;

            // The pose is written to the transient first because setRackFields copies the pose
            // from transient to transform; without it the rack would move to the transient's
            // stored pose.
            RackTransient createdTransient = createTransient(rackPersistent);
            createdTransient.setPosition(_position);
            createdTransient.setRotation(_rotation);

            setRackFields(createdTransient, rackObject);
            addRackObject(rackObject);
            NetworkServer.Spawn(spawnedRackGo);

            return rackObject;
        }

        private void addRackObject(IRackObject _rackObject)
        {
            // The cast requires callers to pass the concrete RackObject. OnRackAdded handlers run
            // after the rack is already in the list.
            rackObjects.Add((RackObject)_rackObject);
            OnRackAdded?.Invoke(_rackObject);
        }
        
        [Server]
        public void server_deleteRack(IRackObject _rackObject)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_deleteRack(Aquaponics.Rack.IRackObject)' called when server was not active");
                return;
            }
            
            // The transient leaves the inventory before the object is untracked and destroyed.
            remove(_rackObject.getTransient(), true, true);
            rackObjects.Remove((RackObject)_rackObject);

            // Ids are compared so the dock is cleared only if it holds this rack; clearing it
            // calls back onRackDockRackObjectChanged, which turns the outline flag off on this
            // rack's transient before the object is destroyed.
            if (rackDock.getRackObject() != null && rackDock.getRackObject().getId() == _rackObject.getId())
            {
                rackDock.setRackObject(null);
            }

            NetworkServer.Destroy(_rackObject.getGameObject());
        }

        public Vector3 getRackDockCenterPosition()
        {
            return rackDock.getCenterPosition();
        }

        public Quaternion getRackDockCenterRotation()
        {
            return rackDock.getCenterRotation();
        }

        /// <summary>
        /// Docking goes through RackDock, which then calls onRackDockRackObjectChanged on this
        /// manager.
        /// </summary>
        public void setRackDockRackObject(IRackObject _rackObject)
        {
            rackDock.setRackObject(_rackObject);
        }

        public IRackObject getRackDockRackObject()
        {
            return rackDock.getRackObject();
        }

        public bool isRackDockHasRackObject()
        {
            return rackDock.isHasRackObject();
        }

        private RackTransient createTransient(RackPersistent _persistent)
        {
            return databaseRack.createTransient<RackTransient>(_persistent.getId(), true);
        }

        private void setRackFields(RackTransient _transient, RackObject _rack)
        {
            // Adds the transient to the inventory, then moves the rack to the transient's stored
            // pose, so the transient rather than the current transform decides where the rack
            // stands.
            add(_transient, _sendRelations: true);
            
            _rack.getTransform().position = _transient.getPosition();
            _rack.getTransform().rotation = _transient.getRotation();
            _rack.setTransient(_transient);

            // From here on the rack's hold, focus and pick-up events reach this manager and,
            // through it, the mediator.
            _rack.setRackObjectHoldListener(this);
            _rack.setRackObjectFocusMessage(this);
            _rack.setRackPickedUpChangedSetListener(this);
        }
        #endregion
        
        #region Rack Commodity Handling

        [Server]
        public void server_AddCommodity(int _rackId, List<ITransient> _commoditiesToAdd)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_AddCommodity(System.Int32,System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient>)' called when server was not active");
                return;
            }
            // Finds the rack transient by id among inventory items; the cast expects every item to
            // be a RackTransient. An unknown id gives null, which fails the check and returns.
            RackTransient rackTransient = (RackTransient)getItems().FirstOrDefault(t => t.getId() == _rackId);
            if (rackTransient is not ICarrierTransient) return;

            // After filling, the transient is pushed to the inventory and given back to the rack
            // object so it reflects the new contents.
            pullCommoditiesIntoRack(rackTransient, _commoditiesToAdd);

            update(rackTransient, _sendRelations: true);
            RackObject rackObject = getRackObject(_rackId);
            if (rackObject != null)
            {
                rackObject.setTransient(rackTransient);
            }
        }

        private void pullCommoditiesIntoRack(RackTransient _rackTrans, List<ITransient> _commoditiesToAdd)
        {
            // An empty list changes nothing, including the rack's commodity id.
            if (_commoditiesToAdd.Count <= 0) return;

            int commodityId = 0;
            // The first item's id and quality stand for the whole batch and overwrite the rack's
            // commodity id and quality at the end, even if it held another kind before.
            commodityId = _commoditiesToAdd[0].getPersistentId();
            ECommodityQualityState commodityQualityState = ((ICommoditySellTransient)_commoditiesToAdd[0]).getCommodityQualityState();
            // The price is taken from any rack, this one included, already holding the same type
            // and id. If none is found (0), the player's last selling price for that id is used.
            // Example: a rack of the same commodity showing 12 makes every added item 12; with no
            // such rack and no stored price, items keep their own price.
            int sellPrice = getCurrentSellPrice(_rackTrans.getCommodityType(), commodityId);
            if (sellPrice <= 0) sellPrice = Seed.Player.toHFS().getLastSellingPrice(commodityId);

            foreach (ITransient commodity in _commoditiesToAdd)
            {
                if (sellPrice > 0)
                {
                    ((ICommoditySellTransient)commodity).setSellPrice(sellPrice);
                }

                _rackTrans.addSubItem(commodity);
            }

            _rackTrans.setCommodityId(commodityId);
            _rackTrans.setCommodityQualityState(commodityQualityState);
        }

        private int getCurrentSellPrice(ECommodityType _commodityType, int _commodityId)
        {
            // Returns the first item's price from the first matching rack that is not empty, or 0
            // when there is none.
            foreach (RackTransient rackTransient in getItems())
            {
                if (rackTransient.getCommodityType() == _commodityType && rackTransient.getCommodityId() == _commodityId)
                {
                    if (rackTransient.getSubItems().Count > 0)
                    {
                        return ((ICommoditySellTransient)rackTransient.getSubItems()[0]).getSellPrice();
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// With requiresAuthority false any client may send this; it runs on the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_UpdateSellPrices(ECommodityType _commodityType, int _rackCommodityId, int _sellPrice)
        {
            server_UpdateSellPrices(_commodityType, _rackCommodityId, _sellPrice);
        }

        [Server]
        private void server_UpdateSellPrices(ECommodityType _commodityType, int _rackCommodityId, int _sellPrice)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_UpdateSellPrices(Aquaponics.Commodity.ECommodityType,System.Int32,System.Int32)' called when server was not active");
                return;
            }
            // Stored first as the player's last selling price, which pullCommoditiesIntoRack falls
            // back to when no rack holds that commodity.
            Seed.Player.toHFS().setLastSellingPrice(_rackCommodityId, _sellPrice);

            List<ITransient> rackTransients = getItems();

            // Only racks with both the same commodity type and the same commodity id get the new
            // price.
            for (int i = 0; i < rackTransients.Count; i++)
            {
                RackTransient rackTransform = (RackTransient)rackTransients[i];
                bool isSameCommodityType = rackTransform.getCommodityType() == _commodityType;
                bool isSameRackCommodityId = rackTransform.getCommodityId() == _rackCommodityId;
                if (isSameCommodityType && isSameRackCommodityId)
                {
                    server_UpdateSellPrice(rackTransform, _sellPrice);
                }
            }
        }

        [Server]
        private void server_UpdateSellPrice(RackTransient _rackTransient, int _sellPrice)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_UpdateSellPrice(Aquaponics.Rack.Data.RackTransient,System.Int32)' called when server was not active");
                return;
            }
            // Overwrites the price on each item, pushes the transient, then refreshes the object;
            // OnRackPriceUpdated fires only for a tracked rack.
            List<ITransient> subItems = _rackTransient.getSubItems();
            for (int i = 0; i < subItems.Count; i++)
            {
                ((ICommoditySellTransient)subItems[i]).setSellPrice(_sellPrice);
            }

            update(_rackTransient, _sendRelations: true);

            RackObject rackObject = getRackObject(_rackTransient.getId());
            if (rackObject != null)
            {
                rackObject.setTransient(_rackTransient);
                OnRackPriceUpdated?.Invoke(rackObject);
            }
        }
        #endregion

        #region Rack Customer Handling
        [Server]
        public void server_setCustomerId(int _rackId, int _customerId)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_setCustomerId(System.Int32,System.Int32)' called when server was not active");
                return;
            }
            // Same lookup and check as server_AddCommodity.
            RackTransient rackTransient = (RackTransient)getItems().FirstOrDefault(t => t.getId() == _rackId);
            if (rackTransient is not ICarrierTransient) return;

            // getRackWithCommoditiesAndNoCustomer treats -1 as no customer.
            rackTransient.setCustomerId(_customerId);

            update(rackTransient, _sendRelations: true);
            RackObject rackObject = getRackObject(_rackId);
            if (rackObject != null)
            {
                rackObject.setTransient(rackTransient);
            }
        }
        #endregion

        #region Commodity handling

        [Server]
        public void server_RemoveCommodity(int _rackId, List<ICommoditySellTransient> _commodityToRemove)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_RemoveCommodity(System.Int32,System.Collections.Generic.List`1<Aquaponics.Commodity.ICommoditySellTransient>)' called when server was not active");
                return;
            }
            // An unknown id gives null and the call does nothing.
            ICarrierTransient rackTransform =
                (ICarrierTransient)getItems().FirstOrDefault(t => t.getId() == _rackId);
            if (rackTransform != null)
            {
                foreach (ITransient commodityTrans in _commodityToRemove)
                {
                    rackTransform.removeSubItem(commodityTrans);
                }

                RackTransient rackTransient = (RackTransient)rackTransform;

                // An emptied rack gets commodity id -1 and quality None, so price lookups and
                // updates no longer match it. isAllRackEmpty reads each rack object's transient,
                // and it runs before setTransient below.
                if (rackTransform.getSubItems().Count <= 0)
                {
                    rackTransient.setCommodityId(-1);
                    rackTransient.setCommodityQualityState(ECommodityQualityState.None);

                    if (isAllRackEmpty())
                    {
                        OnAllRackEmpty?.Invoke();
                    }
                }

                update((RackTransient)rackTransform, _sendRelations: true);
                RackObject rackObject = getRackObject(_rackId);
                if (rackObject != null)
                {
                    rackObject.setTransient((RackTransient)rackTransform);
                }
            }
        }
        
        /// <summary>
        /// Raised on the server paths: after a tracked rack's price update, after a rack is
        /// tracked, and when a removal leaves every tracked rack empty.
        /// </summary>
        public event Action<IRackObject> OnRackPriceUpdated;
        public event Action<IRackObject> OnRackAdded;
        public event Action OnAllRackEmpty;
        #endregion

        #region Rack Interactable Listener
        /// <summary>
        /// Only racks tracked now get the listener; racks added later need
        /// setSingleRackClickListener.
        /// </summary>
        public void setRackObjectClickedListener(IRackObjectClickedListener _listener)
        {
            foreach (RackObject rackObject in rackObjects)
            {
                setSingleRackClickListener(_listener, rackObject);
            }
        }

        public void setSingleRackClickListener(IRackObjectClickedListener _listener, IRackObject _rackObject)
        {
            _rackObject.setRackObjectClickedListener(_listener);
        }

        public void setPriceTagObjectClickedListener(IRackPriceTagClickedListener _listener)
        {
            foreach (RackObject rackObject in rackObjects)
            {
                setSingleRackPriceTagClickedListener(_listener, rackObject);
            }
        }

        public void setSingleRackPriceTagClickedListener(IRackPriceTagClickedListener _listener, IRackObject _rackObject)
        {
            _rackObject.setRackPriceTagClickedListener(_listener);
        }
        #endregion

        #region Rack Functions
        /// <summary>
        /// Does not reach racks added afterwards.
        /// </summary>
        public void setInteractableRacks(bool _value)
        {
            foreach (RackObject rackObject in rackObjects)
            {
                rackObject.setInteractableRack(_value);
            }
        }
        #endregion

        #region Get Racks
        public List<RackObject> getRackWithCommoditiesAndNoCustomer()
        {
            // Only racks holding at least one item are considered, and -1 means no customer.
            return getRacksWithCommodities().Where(t => t.getCustomerId() == -1).ToList();
        }

        private List<RackObject> getRacksWithCommodities()
        {
            return rackObjects.Where(t => t.getTransient().getSubItems().Count > 0).ToList();
        }

        public RackObject getRackObjectWithCustomer(int _customerId)
        {
            // Returns the first match, or null when no rack has this customer.
            RackObject rackObject = rackObjects.Find(t => t.getCustomerId() == _customerId);
            return rackObject;
        }

        public List<RackObject> getRacks()
        {
            // Returns the live list, not a copy, so changes made by callers alter the manager's
            // tracking.
            return rackObjects;
        }

        private RackObject getRackObject(int _rackId)
        {
            return rackObjects.Find(t => t.getId() == _rackId);
        }

        public RackObject getRackBag()
        {
            return rackBagObject;
        }
        #endregion

        /// <summary>
        /// Also true when no racks are tracked.
        /// </summary>
        public bool isAllRackEmpty()
        {
            foreach (RackObject rackObject in rackObjects)
            {
                if (rackObject.getTransient().getSubItems().Count > 0) return false;
            }

            return true;
        }

        #region IRackObjectHoldListener

        /// <summary>
        /// Determine if the mediator is allowing player to start hold on the rack.
        /// </summary>
        public void onStartHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            // A hold starts only when a mediator exists and allows holding this rack; otherwise it
            // is ignored.
            if (mediator != null && mediator.isCanHoldRack(_rackObject)){
                mediator.onStartHoldRackObject(_rackObject, _interactionType);
            }
        }

        /// <summary>
        /// Determine if the mediator interrupt when player not finished hold on the rack.
        /// </summary>
        public void onCancelHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            if (mediator != null){
                mediator.onCancelHoldRackObject(_rackObject, _interactionType);
            }
        }

        public void onPerformHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType)
        {
            if (mediator != null){
                mediator.onPerformHoldRackObject(_rackObject, _interactionType);
            }
        }

        public void onUpdateHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (mediator != null){
                mediator.onUpdateHoldRackObject(_rackObject, _interactionType, _normalizedPercentage);
            }
        }
        #endregion
        
        #region IRackObjectFocusMessage

        public void onFocusRackObject(IRackObject _rackObject, float _distance)
        {
            if (mediator != null){
                mediator.onFocusRackObject(_rackObject, _distance);
            }
        }

        public void onLostFocusRackObject(IRackObject _rackObject)
        {
            if (mediator != null){
                mediator.onLostFocusRackObject(_rackObject);
            }
        }

        public string getRackObjectFocusMessage(IRackObject _rackObject)
        {
            // Filling the shelf takes priority over moving; an empty string means no prompt. The
            // mediator must be set before any rack is focused.
            if (mediator.isCanFillRackShelf(_rackObject)) return OverlayInfoCreator.getClickToFillShelf();
            return mediator.isCanHoldRack(_rackObject) ? OverlayInfoCreator.getHoldToMoveRack() : "";
        }
        #endregion

        #region IRackPickedUpChangedListener
        public void onRackPickedUpChanged(IRackObject _rackObject, bool _oldValue, bool _newValue)
        {
            // Area blockers follow the pick-up flag on every instance, while the pick-up and drop
            // handlers below act only on the server.
            if (_newValue){
                showAreaBlockers();
            }
            else{
                hideAreaBlockers();
            }
        }

        public void onRackPickedUp(IRackObject _rackObject, Vector3 _position, Quaternion _rotation)
        {
            if (isServer){
                // Shows the bound renderer on every rack except the held one, matched by id.
                setAllRacksBoundReferenceRenderer(_rackObject, true);
                if (mediator != null){
                    mediator.onRackPickedUp(_rackObject);
                }
            }
        }

        public void onRackDropped(IRackObject _rackObject, Vector3 _position, Quaternion _rotation)
        {
            if (isServer){
                setAllRacksBoundReferenceRenderer(_rackObject, false);
                // The rack's current transform is written into its transient and synced, so the
                // stored pose follows where it was dropped.
                server_updateRackPositionAndRotation(_rackObject);
                if (mediator != null){
                    mediator.onRackDropped(_rackObject);
                }
            }
        }

        private void setAllRacksBoundReferenceRenderer(IRackObject _rackObject, bool _status)
        {
            foreach (RackObject rackObject in rackObjects)
            {
                if (rackObject.getId() != _rackObject.getId())
                {
                    if (_status){
                        rackObject.showBoundReferenceRenderer();
                    }
                    else{
                        rackObject.hideBoundReferenceRenderer();
                    }
                }
            }
        }

        [Server]
        private void server_updateRackPositionAndRotation(IRackObject _rackObject)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_updateRackPositionAndRotation(Aquaponics.Rack.IRackObject)' called when server was not active");
                return;
            }
            RackTransient transient = _rackObject.getTransient();
            Vector3 position = _rackObject.getTransform().position;
            Quaternion rotation = _rackObject.getTransform().rotation;

            transient.setPosition(position);
            transient.setRotation(rotation);

            server_updateRackTransient(transient,  (RackObject)_rackObject);
        }

        [Server]
        private void server_updateRackTransient(RackTransient _transient, RackObject _rack)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void Aquaponics.Rack.RackManager::server_updateRackTransient(Aquaponics.Rack.Data.RackTransient,Aquaponics.Rack.RackObject)' called when server was not active");
                return;
            }
            // Pushes the transient through the inventory update, then gives it back to the rack
            // object.
            update(_transient, _sendRelations: true);
            _rack.setTransient(_transient);
        }

        private void showAreaBlockers()
        {
            foreach (AreaBlocker areaBlocker in areaBlockers)
            {
                areaBlocker.show();
            }
        }

        private void hideAreaBlockers()
        {
            foreach (AreaBlocker areaBlocker in areaBlockers)
            {
                areaBlocker.hide();
            }
        }
        #endregion
        
        #region IRackDockChangedListener
        public void onRackDockRackObjectChanged(IRackObject _prevRackObject, IRackObject _newRackObject)
        {
            // The newly docked rack gets the outline flag first, then the previous one loses it;
            // each change is pushed through server_updateRackTransient, which acts only on an
            // active server.
            if (_newRackObject != null)
            {
                var rackTransform = _newRackObject.getTransient();
                rackTransform.setAlwaysShowOutline(true);
                server_updateRackTransient(rackTransform, (RackObject)_newRackObject);
            }
            
            if (_prevRackObject != null)
            {
                var rackTransform = _prevRackObject.getTransient();
                rackTransform.setAlwaysShowOutline(false);
                server_updateRackTransient(rackTransform, (RackObject)_prevRackObject);
            }
        }
        #endregion
    }
}
