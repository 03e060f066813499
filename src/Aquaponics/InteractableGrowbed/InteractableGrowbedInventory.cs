/*
 * Keeps an inventory of growbed transients in step with networked scene objects on the server.
 * Each transient that is added is also instantiated from a prefab, placed at its stored position
 * and rotation, spawned through Mirror's NetworkServer, and indexed by transient id in
 * spawnedObjects, while growbedItems holds the growbed components that loops walk. The server_
 * mutators find the transient by id, change it and call update, which hands the new transient back
 * to the spawned component. Both removal paths unhook the start event and drop the growbed from
 * both collections. Growth advances one growbed per tick in round-robin order.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;
using QuantumModules.BatchLoads;
using Quantum.Seed.Modules.Inventory;
using Mirror;
using UnityEngine;

#endregion

namespace Aquaponics.InteractableGrowbed
{
    public class InteractableGrowbedInventory : LocalInventorySystem
    {
        /// <summary>
        /// A growbed grows only when more than this many seconds have passed since its last update:
        /// last update at 10.0 and now 10.8 is skipped, now 11.2 runs.
        /// </summary>
        private const float INTERVAL_UPDATE_GROWBED_SECOND = 1f;

        /// <summary>
        /// Maps a transient id to the root GameObject that was spawned for it; update, remove,
        /// owner and lookup calls all resolve growbeds through this map.
        /// </summary>
        private readonly Dictionary<int, GameObject> spawnedObjects = new Dictionary<int, GameObject>();

        /// <summary>
        /// Holds the growbed components in spawn order, which is the order that the search methods
        /// and the round-robin tick use.
        /// </summary>
        private List<IInteractableGrowbed> growbedItems = new List<IInteractableGrowbed>();

        private IInteractableGrowbed interactableGrowbedPrefab;
        private IInteractableGrowbedListener interactableGrowbedListener;
        /// <summary>
        /// Round-robin cursor into growbedItems; it resets to 0 once it reaches Count, which also
        /// covers a list that shrank after a removal.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// Re-raises each spawned growbed's own start event, so subscribers need only this one
        /// subscription.
        /// </summary>
        public event System.Action<InteractableGrowbedItem> OnGrowbedStartServer;

        public void loadGrowbed()
        {
            // Emptying the map first means the reload rebuilds every id-to-object entry.
            spawnedObjects.Clear();

            // Only the server loads growbeds, and only when stored growbed transients exist; on
            // clients this method just clears the map.
            if (isServer && Transient<AquaponicsGrowbedTransient>.isNotEmpty())
            {
                Dictionary<int, ITransient> instances = Transient<AquaponicsGrowbedTransient>.getInstances();

                Debug.Log("[GROWBED] start load growbeds");

                BatchLoadTransient _batchLoadTransient = new BatchLoadTransient(5);
                // Each stored instance goes through the add override with relations sent, so it is
                // stored in the base inventory and also deployed into the scene; the completion
                // callback only logs.
                _batchLoadTransient.loadTransients(instances,
                    _transient => { add(_transient, true); },
                    () => { Debug.Log("[GROWBED] complete load growbeds"); });
            }
        }
        
        public void setPrefab(IInteractableGrowbed _interactableGrowbedPrefab)
        {
            interactableGrowbedPrefab = _interactableGrowbedPrefab;
        }

        public void setInteractableGrowbedListener(IInteractableGrowbedListener _interactableGrowbedListener)
        {
            interactableGrowbedListener = _interactableGrowbedListener;
        }

        public void setDatabaseCommodity(DatabaseCommodity _databaseCommodity)
        {
        }

        /// <summary>
        /// The base inventory stores the item first, then the scene object is created; Mirror's
        /// [Server] attribute makes the deploy step log a warning and return when it runs off the
        /// server.
        /// </summary>
        public override void add(ITransient _item, bool _sendRelations)
        {
            base.add(_item, _sendRelations);

            server_deployItem(_item);
        }

        [Server]
        private void server_deployItem(ITransient _item)
        {
            // The cast requires a growbed transient; any other item type throws
            // InvalidCastException here.
            IAquaponicsGrowbedTransient _growbedTransient = (IAquaponicsGrowbedTransient)_item;
            int _typeId = _growbedTransient.getTypeId();

            Vector3 _position = _growbedTransient.getPosition();
            Quaternion _rotation = _growbedTransient.getRotation();

            // setPrefab must have been called before this point, otherwise the prefab reference is
            // null and deployment throws.
            GameObject _spawnObject = Instantiate(interactableGrowbedPrefab.getGameObject());
            _spawnObject.transform.position = _position;
            _spawnObject.transform.rotation = _rotation;

            // The growbed component may sit on a child, but the root object is the one that gets
            // spawned and stored in the map.
            var _newGrowbed = _spawnObject.GetComponentInChildren<IInteractableGrowbed>();
            growbedItems.Add(_newGrowbed);

            _newGrowbed.setTransient(_growbedTransient);
            _newGrowbed.setIdGrowbed(_typeId);
            
            _newGrowbed.setGrowbedListener(interactableGrowbedListener);
            // Both removal paths remove this subscription, so forwarded events stop once a growbed
            // is gone.
            _newGrowbed.OnGrowbedStartServer += InteractableGrowbed_onGrowbedStartServer;

            NetworkServer.Spawn(_spawnObject);
            spawnedObjects[_item.getId()] = _spawnObject;
        }

        [Server]
        public void server_removeGrowbed(int _growbedTransientId)
        {
            // The id must belong to a deployed growbed whose root carries the component; an
            // unknown id gives null and the next line throws.
            IInteractableGrowbed _interactableGrowbed = getGrowbedById(_growbedTransientId);
            ITransient _growbedTransient = _interactableGrowbed.getTransient();

            _interactableGrowbed.OnGrowbedStartServer -= InteractableGrowbed_onGrowbedStartServer;

            // Both collections are cleared before remove runs, so the remove override finds no map
            // entry and leaves destruction to the NetworkServer.Destroy call below.
            var _removed = growbedItems.Remove(_interactableGrowbed);
            var _spawnedObject = spawnedObjects[_growbedTransient.getId()];
            var _removed2 = spawnedObjects.Remove(_growbedTransient.getId());

            var _removed3 = remove(_growbedTransient, true, true);

            Debug.Log("growbedItems._removed: " + _removed);
            Debug.Log("growbedItems._removed2: " + _removed2);
            Debug.Log("growbedItems._removed3: " + _removed3);
            
            // NetworkServer.Destroy removes the object on the server and on connected clients.
            NetworkServer.Destroy(_spawnedObject);
        }

        /// <summary>
        /// Base removal runs first; a matching scene object is then unhooked, dropped from both
        /// collections and destroyed locally, and the method returns the base result even when no
        /// object was found.
        /// </summary>
        public override bool remove(ITransient _item, bool _destroyItem, bool _destroyRelations)
        {
            bool _success = base.remove(_item, _destroyItem, _destroyRelations);

            if (spawnedObjects.TryGetValue(_item.getId(), out GameObject _interactableObject))
            {
                Debug.Log("_interactableObject: " + (_interactableObject)?.ToString());

                var _listener = _interactableObject.GetComponentInChildren<IInteractableGrowbed>();
                _listener.OnGrowbedStartServer -= InteractableGrowbed_onGrowbedStartServer;

                var _removed = growbedItems.Remove(_listener);
                Debug.Log("growbedItems._removed: " + _removed);

                var _removed2 = spawnedObjects.Remove(_item.getId());
                Debug.Log("growbedItems._removed2: " + _removed2);

                Destroy(_interactableObject);
            }

            return _success;
        }

        private void InteractableGrowbed_onGrowbedStartServer(InteractableGrowbedItem _growbed)
        {
            OnGrowbedStartServer?.Invoke(_growbed);
        }

        /// <summary>
        /// This method and the enable/disable methods after it forward one call to every growbed in
        /// growbedItems, with no filter on owner or moved state.
        /// </summary>
        public void enableInteractGrowbeds()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.enableInteract();
            }
        }

        public void disableInteractGrowbeds()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.disableInteract();
            }
        }

        public void enableInteractStorages()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.enableInteractStorages();
            }
        }

        public void disableInteractStorages()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.disableInteractStorages();
            }
        }

        public void enableInteractCommodities()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.enableInteractCommodities();
            }
        }

        public void disableInteractCommodities()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                _growbed.disableInteractCommodities();
            }
        }

        /// <summary>
        /// Updates every growbed in one pass, without the interval check or the last-update stamp
        /// that the batched path uses.
        /// </summary>
        [Server]
        private void server_updateGrowthCommodities()
        {
            foreach (IInteractableGrowbed _interactableGrowbedItem in growbedItems)
            {
                _interactableGrowbedItem.server_updateGrowthCommodities();
            }
        }

        [Server]
        public void server_UpdatePositionAndRotation(int _growbedId, Vector3 _position, Quaternion _rotation)
        {
            AquaponicsGrowbedTransient _growbedTransient = getGrowbedTransientWithId(_growbedId);
            if (_growbedTransient != null)
            {
                _growbedTransient.setPosition(_position);
                _growbedTransient.setRotation(_rotation);
                // Marking the growbed as moved makes it eligible for the availability searches,
                // which skip growbeds that were never moved.
                _growbedTransient.setMovedOnce(true);
                // update stores the changed transient and pushes it onto the spawned component.
                update(_growbedTransient, true);
            }
        }

        private AquaponicsGrowbedTransient getGrowbedTransientWithId(int _growbedId)
        {
            // Linear scan over the inventory; returns null when no item has the id, and every
            // caller checks for that.
            return (AquaponicsGrowbedTransient)getItems().FirstOrDefault(_t => _t.getId() == _growbedId);
        }

        [Server]
        public void server_addCommodity(int _growbedId, ICommodityTransient _commodityTransient)
        {
            var _growbedTransient = getGrowbedTransientWithId(_growbedId);

            if (_growbedTransient != null)
            {
                // Analytics are counted before the commodity itself is added to the growbed.
                _growbedTransient = server_updateGrowbedAnalytics(_growbedTransient, _commodityTransient);
                _growbedTransient.addCommodity(_commodityTransient);
                update(_growbedTransient, true);
            }
        }

        [Server]
        public void server_updateNutrientPercentageEffect(int _growbedId, float _nutrientPercentageEffect)
        {
            var _growbedTransient = getGrowbedTransientWithId(_growbedId);

            if (_growbedTransient != null)
            {
                _growbedTransient.updateNutrientPercentageEffect(_nutrientPercentageEffect);
                update(_growbedTransient, true);
            }
        }

        [Server]
        public void server_updateSpecialCommodityPercentageEffect(int _growbedId,
            float _specialCommodityPercentageEffect)
        {
            var _growbedTransient = getGrowbedTransientWithId(_growbedId);

            if (_growbedTransient != null)
            {
                _growbedTransient.updateSpecialCommodityPercentageEffect(_specialCommodityPercentageEffect);
                update(_growbedTransient, true);
            }
        }

        /// <summary>
        /// Counts deployments per commodity persistent id: adding two commodities with persistent
        /// id 7 first creates an entry with deployed 1, and the second finds it and raises it to 2.
        /// The same growbed transient is returned.
        /// </summary>
        [Server]
        private AquaponicsGrowbedTransient server_updateGrowbedAnalytics(AquaponicsGrowbedTransient _growbedTransient,
            ICommodityTransient _commodityTransient)
        {
            List<ITransient> _commodityAnalytics = _growbedTransient.getCommodityAnalytics();
            int _persistentId = ((ITransient)_commodityTransient).getPersistentId();
            foreach (ICommodityAnalyticsTransient _commodityAnalytic in _commodityAnalytics)
            {
                if (((ITransient)_commodityAnalytic).getPersistentId() == _persistentId)
                {
                    _commodityAnalytic.addDeployed(1);
                    return _growbedTransient;
                }
            }

            // When no entry has this persistent id, a new analytics transient is made for it and
            // attached to the growbed.
            ICommodityAnalyticsTransient _commodityAnalyticsTransient =
                Transient<CommodityAnalyticsTransient>.make(null, true, _persistentId);
            _commodityAnalyticsTransient.addDeployed(1);
            _growbedTransient.addCommodityAnalytics(_commodityAnalyticsTransient);

            return _growbedTransient;
        }

        [Server]
        public void server_removeCommodity(int _growbedId, int _commodityId)
        {
            var _growbedTransient = getGrowbedTransientWithId(_growbedId);

            if (_growbedTransient != null)
            {
                var _commodity =
                    _growbedTransient.getCommodities().FirstOrDefault(_commodity => _commodity.getId() == _commodityId);

                if (_commodity != null)
                {
                    _growbedTransient.removeCommodity(_commodity);
                    // Each successful removal applies -0.1 to both the nutrient effect and the
                    // special-commodity effect; removing three commodities applies it three times.
                    float _nutrientPercentageEffect = -0.1f;
                    _growbedTransient.updateNutrientPercentageEffect(_nutrientPercentageEffect);
                    _growbedTransient.updateSpecialCommodityPercentageEffect(_nutrientPercentageEffect);
                }

                // update runs even when the commodity id was not found, so the component is
                // refreshed either way.
                update(_growbedTransient, true);
            }
        }

        /// <summary>
        /// Every update passes through here; the cast requires a growbed transient, and the spawned
        /// component then receives the returned transient.
        /// </summary>
        public override ITransient update(ITransient _item, bool _sendRelations)
        {
            ITransient _transient = base.update(_item, _sendRelations);

            server_updateGrowbedItem((IAquaponicsGrowbedTransient)_transient);

            return _transient;
        }

        private void server_updateGrowbedItem(IAquaponicsGrowbedTransient _growbedTransient)
        {
            if (spawnedObjects.TryGetValue(_growbedTransient.getId(), out GameObject _interactableObject))
            {
                // Looks only at the root object, while deployment searched the children too.
                var _listener = _interactableObject.GetComponent<IInteractableGrowbed>();
                _listener.setTransient(_growbedTransient);
            }
        }
        
        /// <summary>
        /// Does nothing when the id is unknown or the root object lacks the growbed component.
        /// </summary>
        public void server_setGrowbedOwner(int _growbedId, NetworkIdentity _netIdentity)
        {
            if (spawnedObjects.TryGetValue(_growbedId, out GameObject _spawnedObject))
            {
                if (_spawnedObject.TryGetComponent(out IInteractableGrowbed _interactableGrowbed))
                {
                    _interactableGrowbed.cmd_setOwner(_netIdentity);
                }
            }
        }

        /// <summary>
        /// Returns null when the id is unknown or the component is not on the root object.
        /// </summary>
        public IInteractableGrowbed getGrowbedById(int _growbedId)
        {
            if (spawnedObjects.TryGetValue(_growbedId, out GameObject _spawnedObject))
            {
                if (_spawnedObject.TryGetComponent(out IInteractableGrowbed _interactableGrowbed))
                {
                    return _interactableGrowbed;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the first free growbed in list order, where free means it has no owner and has
        /// been moved at least once. A fish growbed qualifies while its fish count is below the
        /// container count: capacity 4 with 3 fish is returned, with 4 fish it is skipped. Plants
        /// need at least one empty storage, and other commodity types never match.
        /// </summary>
        public IInteractableGrowbed getAvailableGrowbedWithEmptyStorage(ECommodityType _commodityType)
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_growbed.getTransient();

                if (_growbed.isOwnerExist() == false && _growbed.isMovedOnce())
                {
                    if (_commodityType == ECommodityType.Fish)
                    {
                        IInteractableGrowbedStorage _fishStorage = _growbed.getFishStorage();
                        var _fishCommodities = getFishCommodities(_growbedTransient);
                        
                        // A growbed without a fish storage is skipped, not treated as full or as
                        // empty.
                        if (_fishStorage == null) 
                            continue;
                        
                        int _fishCapacity = _fishStorage.getStorageItem().getCountContainer();
                        if (_fishCommodities.Count < _fishCapacity)
                            return _growbed;
                    }
                    else if (_commodityType == ECommodityType.Plant)
                    {
                        if (_growbed.getEmptyStorages(_commodityType).Count > 0)
                            return _growbed;
                    }
                }
            }

            return null;
        }

        private List<ITransient> getFishCommodities(AquaponicsGrowbedTransient _growbedTransient)
        {
            return _growbedTransient.getCommodities()
                .Where(_t => ((ICommodityTransient)_t).getCommodityType() == ECommodityType.Fish)
                .ToList();
        }
        
        /// <summary>
        /// Uses the same owner and moved filter, then takes the first growbed that reports a sick
        /// commodity.
        /// </summary>
        public IInteractableGrowbed getAvailableGrowbedWithSickCommodity()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                if (_growbed.isOwnerExist() == false && _growbed.isMovedOnce())
                {
                    if (_growbed.isAnyCommoditySick())
                        return _growbed;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Uses the same owner and moved filter, then takes the first growbed that reports a
        /// harvest is ready.
        /// </summary>
        public IInteractableGrowbed getAvailableGrowbedWithHarvestable()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                if (_growbed.isOwnerExist() == false && _growbed.isMovedOnce())
                {
                    if (_growbed.isHarvestable())
                        return _growbed;
                }
            }

            return null;
        }

        /// <summary>
        /// True as soon as one growbed has never been moved; an empty list gives false.
        /// </summary>
        public bool isUnmovedGrowbedExists()
        {
            foreach (IInteractableGrowbed _growbed in growbedItems)
            {
                if (!_growbed.isMovedOnce())
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Each call visits a single growbed, so with n growbeds a full cycle takes n calls.
        /// </summary>
        [Server]
        public void server_updateGrowbedsPerTick()
        {
            server_updateGrowthCommoditiesInBatch(1);
        }

        [Server]
        private void server_updateGrowthCommoditiesInBatch(int _maxItemPerBatch)
        {
            // The time is read once, so every growbed in the batch is compared against and stamped
            // with the same value.
            float _currentTime = Time.time;
            for (int i = 0; i < _maxItemPerBatch; i++)
            {
                // Checked on each pass so that an empty list ends the batch before the indexer
                // runs.
                if (growbedItems.Count <= 0) return;

                if (currentIndex >= growbedItems.Count)
                {
                    currentIndex = 0;
                }

                IInteractableGrowbed _interactableGrowbed = growbedItems[currentIndex];
                float _lastUpdateTime = _interactableGrowbed.getLastUpdateTime();
                if (_currentTime - _lastUpdateTime > INTERVAL_UPDATE_GROWBED_SECOND)
                {
                    _interactableGrowbed.server_updateGrowthCommodities();
                    _interactableGrowbed.setLastUpdateTime(_currentTime);
                }

                // The cursor advances even when a growbed was too recent to update; with three
                // growbeds, calls visit indices 0, 1, 2, 0 and so on.
                currentIndex++;
            }
        }
    }
}
