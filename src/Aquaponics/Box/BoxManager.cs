/*
 * Keeps a server-side inventory of box transients and a map from transient id to the networked
 * BoxObject spawned for each. On server start it loads the box database and then passes every
 * saved BoxTransient through an optional static mediator before adding it to the inventory and
 * spawning it. Client commands need no authority and forward to server methods that create, fill,
 * empty, move or remove boxes. Fill, empty and move write through update(), which also pushes the
 * transient into the matching spawned object. Seed and harvest deploys raise OnBoxDeployed on
 * clients via an RPC, and query helpers scan the spawned map for unowned boxes that match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Commodity;
using Aquaponics.Box.Data;
using Aquaponics.StorageSell;
using Mirror;
using QuantumModules.BatchLoads;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;

namespace Aquaponics.Box
{
    public class BoxManager : LocalInventorySystem
    {
        /// <summary>
        /// Raised on each client by rpcTriggerBoxDeployed; the NetworkIdentity is null for seed
        /// boxes and is the requesting caller for harvest boxes.
        /// </summary>
        public event Action<BoxObject, NetworkIdentity> OnBoxDeployed;

        [SerializeField]
        private DatabaseBox databaseBox;

        /// <summary>
        /// Keyed by transient id (getId), not persistent id, and filled only by server_deployBox,
        /// so on a client that is not also the server it stays empty.
        /// </summary>
        private readonly Dictionary<int, BoxObject> spawnedBox = new();
        /// <summary>
        /// Static, so it is shared by every BoxManager and can be set through setMediator before
        /// any instance exists; while null, loadBox logs a warning and uses each transient
        /// unchanged.
        /// </summary>
        private static IBoxMediator __mediator;
        
        /// <summary>
        /// Every box prefab from the database must be registered with Mirror on the client, or the
        /// spawn messages sent by NetworkServer.Spawn for those prefabs cannot be instantiated.
        /// </summary>
        public override void OnStartClient()
        {
            base.OnStartClient();
            
            registerBoxPrefabs();
        }

        /// <summary>
        /// Runs the base server start first, then awaits loading of the saved boxes.
        /// </summary>
        public override async void OnStartServer()
        {
            base.OnStartServer();

            await loadBoxes();
        }
        
        public async Task loadBoxes()
        {
            if (isServer is false)
            {
                return;
            }
            
            // The database must be loaded first, because loadBox and server_deployBox rely on it
            // for prefabs and persistent data.
            await databaseBox.load();
            
            Debug.Log("[BOX] start load boxes");

            BatchLoadTransient _batchLoad = new BatchLoadTransient(10);
            // Each stored BoxTransient instance is handed to loadBox through the batch loader; the
            // second callback only logs that loading has finished.
            _batchLoad.loadTransients(Transient<BoxTransient>.getInstances(),
                (_transient) =>
                {
                    loadBox((BoxTransient)_transient);
                }, () =>
                {
                    Debug.Log("[BOX] complete load boxes");
                });
        }
        
        /// <summary>
        /// Order matters: the mediator may return a different transient, and that returned value is
        /// the one added to the inventory and bound to the spawned object.
        /// </summary>
        private void loadBox(BoxTransient _boxTransient)
        {
            if (__mediator != null)
            {
                _boxTransient = __mediator.modifyBoxTransientData(_boxTransient);
            }
            else
            {
                Debug.LogWarning("[BOX] BoxMediator NULL");
            }

            add(_boxTransient, true);

            server_deployBox(_boxTransient);
        }

        private void registerBoxPrefabs()
        {
            var _boxPrefabs = databaseBox.getBoxPrefabs();
            
            foreach (var _boxPrefab in _boxPrefabs)
            {
                NetworkClient.RegisterPrefab(_boxPrefab);
            }
        }

        /// <summary>
        /// requiresAuthority = false lets any client invoke this. The harvest box it creates is
        /// never special, because _isSpecial is not forwarded and defaults to false.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_deployHarvestBox(Vector3 _position, int _idBox, int _commodityId, ECommodityType _commodityType, NetworkIdentity _caller)
        {
            server_deployHarvestBox(_position, _idBox, _commodityId, _commodityType, _caller);
        }
        

        /// <summary>
        /// The box is spawned before its contents exist, because _getInitCommodities needs the
        /// spawned box's sell storage. Commodities are then attached, the final quality is set, the
        /// transient joins the inventory, the object is refreshed and clients are notified with a
        /// null caller.
        /// </summary>
        [Server]
        public void server_deploySeedBox(Vector3 _position, 
            Quaternion _rotation, 
            int _idBox, 
            int _commodityId, 
            ECommoditySellType _sellType, 
            ECommodityType _commodityType, 
            Func<int, ISellStorage, List<ITransient>> _getInitCommodities, 
            bool _isSpecial = false)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_deploySeedBox(UnityEngine.Vector3,UnityEngine.Quaternion,System.Int32,System.Int32,Aquaponics.Commodity.ECommoditySellType,Aquaponics.Commodity.ECommodityType,System.Func`3<System.Int32,Aquaponics.StorageSell.ISellStorage,System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient>>,System.Boolean)' called when server was not active");
                return;
            }
            
            var _transient = databaseBox.createTransient<BoxTransient>(_idBox, true);
            _transient.setCommodityId(_commodityId);
            _transient.setCommodityType(_commodityType);
            _transient.setCarryingQualityState(_isSpecial ? ECommodityQualityState.Special : ECommodityQualityState.None);
            _transient.setPosition(_position);
            _transient.setRotation(_rotation);

            var _box = server_deployBox(_transient);
            
            // Any commodity type other than Plant maps to Fish storage, so ECommodityType.None
            // would also pick the Fish storage.
            var _sellTypeByCommodityType = _commodityType == ECommodityType.Plant ? EStorageSellType.Plant : EStorageSellType.Fish;
            // Every returned item must be an ICommoditySellTransient: the typed foreach casts each
            // element and throws InvalidCastException on anything else.
            var _commodities = _getInitCommodities(_commodityId, _box.getSellStorageByType(_sellTypeByCommodityType));
            
            foreach (ICommoditySellTransient _commodity in _commodities)
            {
                _commodity.setCommoditySellType(_sellType);
                _transient.addSubItem(_commodity);
            }

            _transient.setCarryingQualityState(_isSpecial ? ECommodityQualityState.Special : ECommodityQualityState.Regular);

            // Unlike the harvest path, the transient joins the inventory only after its sub-items
            // and final quality are set.
            add(_transient, true);
            
            // The object was bound to the transient before it was filled, so the finished
            // transient is pushed to it again.
            _box.setTransient(_transient);
            
            rpcTriggerBoxDeployed(_box, null);
        }

        /// <summary>
        /// Creates an empty box at the given position with identity rotation, adds it to the
        /// inventory before spawning, and passes the caller on to OnBoxDeployed.
        /// </summary>
        [Server]
        private void server_deployHarvestBox(Vector3 _position, int _idBox, int _commodityId, ECommodityType _commodityType, NetworkIdentity _caller, bool _isSpecial = false)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_deployHarvestBox(UnityEngine.Vector3,System.Int32,System.Int32,Aquaponics.Commodity.ECommodityType,Mirror.NetworkIdentity,System.Boolean)' called when server was not active");
                return;
            }

            var _transient = databaseBox.createTransient<BoxTransient>(_idBox, true);

            _transient.setCommodityId(_commodityId);
            _transient.setCommodityType(_commodityType);
            _transient.setCarryingQualityState(_isSpecial ? ECommodityQualityState.Special : ECommodityQualityState.None);
            _transient.setPosition(_position);
            _transient.setRotation(Quaternion.identity);

            add(_transient, true);
            
            var _box = server_deployBox(_transient);
            
            rpcTriggerBoxDeployed(_box, _caller);
        }

        /// <summary>
        /// Looks up the prefab by the transient's persistent id and instantiates it at the stored
        /// pose. The transient is bound before NetworkServer.Spawn so the object has its data when
        /// spawned.
        /// </summary>
        private BoxObject server_deployBox(BoxTransient _transient)
        {
            var _boxPref = databaseBox.getPrefab(_transient.getPersistentId());

            var _boxPosition = _transient.getPosition();
            var _boxRotation = _transient.getRotation();
            
            var _boxGameObject = Instantiate(_boxPref, _boxPosition, _boxRotation);
            
            var _boxObject = _boxGameObject.GetComponent<BoxObject>();
            _boxObject.setTransient(_transient);
            
            NetworkServer.Spawn(_boxGameObject);

            // The indexer overwrites any existing entry with the same transient id instead of
            // throwing.
            spawnedBox[_transient.getId()] = _boxObject;
            
            return _boxObject;
        }
        
        /// <summary>
        /// Runs on every client, including a host, which also acts as a client.
        /// </summary>
        [ClientRpc]
        private void rpcTriggerBoxDeployed(BoxObject _box, NetworkIdentity _caller)
        {
            OnBoxDeployed?.Invoke(_box, _caller);
        }
        
        [Command(requiresAuthority = false)]
        public void cmd_addCommodity(int _idBox, List<ITransient> _commodities)
        {
            server_addCommodity(_idBox, _commodities);
        }
        
        [Server]
        public void server_addCommodity(int _idBox, List<ITransient> _commodities)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_addCommodity(System.Int32,System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient>)' called when server was not active");
                return;
            }
            
            // A linear search of the inventory. If the id is missing or the item is not an
            // ICarrierTransient, nothing is changed.
            var _transient = getItems().FirstOrDefault(t => t.getId() == _idBox) as ICarrierTransient;

            if (_transient is not null)
            {
                foreach (var _commodity in _commodities)
                {
                    _transient.addSubItem(_commodity);
                }

                var _boxTransient = _transient as BoxTransient;
                // Box metadata mirrors the first sub-item. For example, adding a special fish to
                // an empty box copies the fish's persistent id, its type and the Special quality
                // onto the box.
                if (_boxTransient.getSubItems().Count > 0 && _boxTransient.getSubItems()[0] is ICommoditySellTransient _commodityTransient)
                {
                    _boxTransient.setCommodityId(_commodityTransient.getPersistentId());
                    _boxTransient.setCommodityType(_commodityTransient.getType());
                    _boxTransient.setCarryingQualityState(_commodityTransient.getCommodityQualityState());
                }
                
                // The update override also rebinds the spawned object; the block below
                // additionally refreshes the special mark from the new quality state.
                update(_boxTransient, true);

                spawnedBox.TryGetValue(_idBox, out BoxObject _boxObject);

                if (_boxObject != null)
                {
                    _boxObject.setTransient(_boxTransient);
                    _boxObject.setSpecialMark(_boxTransient.isCarryingSpecial());
                }
            }
        }

        [Server]
        public void server_removeCommodity(int _idBox, List<ITransient> _commodities)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_removeCommodity(System.Int32,System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient>)' called when server was not active");
                return;
            }
            
            var _transient = getItems().FirstOrDefault(t => t.getId() == _idBox) as ICarrierTransient;

            if (_transient is not null)
            {
                foreach (var _commodity in _commodities)
                {
                    _transient.removeSubItem(_commodity);
                }
                
                var _boxTransient = _transient as BoxTransient;

                // Metadata resets to -1/None only when the box becomes empty. Otherwise it keeps
                // the values copied earlier, even if the first item was the one removed.
                if (_boxTransient.getSubItems().Count <= 0)
                {
                    _boxTransient.setCommodityId(-1);
                    _boxTransient.setCommodityType(ECommodityType.None);
                    _boxTransient.setCarryingQualityState(ECommodityQualityState.None);
                }

                update(_boxTransient, true);
                
                spawnedBox.TryGetValue(_idBox, out BoxObject _boxObject);

                if (_boxObject != null)
                {
                    _boxObject.setTransient(_boxTransient);
                    _boxObject.setSpecialMark(_boxTransient.isCarryingSpecial());
                }
            }
        }

        /// <summary>
        /// Any client may move any box by id; the new pose is stored in the transient and pushed to
        /// the spawned object.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_updatePositionRotationBoxTransient(int _idBox, Vector3 _position, Quaternion _rotation)
        {
            server_updatePositionRotationBoxTransient(_idBox, _position, _rotation);
        }

        [Server]
        private void server_updatePositionRotationBoxTransient(int _idBox, Vector3 _position, Quaternion _rotation)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_updatePositionRotationBoxTransient(System.Int32,UnityEngine.Vector3,UnityEngine.Quaternion)' called when server was not active");
                return;
            }
            
            var _transient = getItems().FirstOrDefault(t => t.getId() == _idBox) as ICarrierTransient;

            if (_transient is not null)
            {
                var _boxTransient = _transient as BoxTransient;
                _boxTransient.setPosition(_position);
                _boxTransient.setRotation(_rotation);
                
                update(_boxTransient, true);
                
                spawnedBox.TryGetValue(_idBox, out BoxObject _boxObject);

                if (_boxObject != null)
                {
                    _boxObject.setTransient(_boxTransient);
                }
            }
        }

        /// <summary>
        /// Returns null (default) when the server is inactive and a new empty list when the id is
        /// unknown; otherwise it returns the carrier's own sub-item list.
        /// </summary>
        [Server]
        public List<ITransient> server_getBoxCommodities(int _idBox)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Collections.Generic.List`1<Quantum.Core.Data.Transient.ITransient> Aquaponics.Box.BoxManager::server_getBoxCommodities(System.Int32)' called when server was not active");
                return default;
            }
            
            var _transient = getItems().FirstOrDefault(t => t.getId() == _idBox) as ICarrierTransient;

            if (_transient is not null)
            {
                return _transient.getSubItems();
            }

            return new List<ITransient>();
        }
        
        [Command(requiresAuthority = false)]
        public void cmd_removeBox(int _itemId)
        {
            server_removeBox(_itemId);
        }
        
        /// <summary>
        /// Despawns the network object first and then removes the inventory entry; either step is
        /// skipped if its own lookup finds nothing.
        /// </summary>
        [Server]
        public void server_removeBox(int _itemId)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_removeBox(System.Int32)' called when server was not active");
                return;
            }
            
            server_removeObject(_itemId);
            
            var _transient = getItems().FirstOrDefault(_transient => _transient.getId() == _itemId);

            if (_transient is not null)
            {
                remove(_transient, true, true);
            }
        }
        
        /// <summary>
        /// Does nothing for ids that are not spawned. The entry is removed from the map before
        /// NetworkServer.Destroy despawns the object.
        /// </summary>
        private void server_removeObject(int _itemId)
        {
            if (spawnedBox.ContainsKey(_itemId) is false)
            {
                return;
            }
            
            var _gameObject = spawnedBox[_itemId].gameObject;
            spawnedBox.Remove(_itemId);
            NetworkServer.Destroy(_gameObject);
        }

        /// <summary>
        /// These setters forward to static members of BoxObject, so the listeners are not tied to
        /// this manager instance.
        /// </summary>
        public void setListenerBoxClicked(IBoxObjectClicked _boxClicked)
        {
            BoxObject.setBoxObjectClickedListener(_boxClicked);
        }
        
        public void setListenerBoxHold(IBoxObjectHoldListener _boxObjectHoldListener)
        {
            BoxObject.setBoxObjectHoldListener(_boxObjectHoldListener);
        }

        public void setListenerBoxFocusMessage(IBoxObjectFocusMessage _boxFocusMessage)
        {
            BoxObject.setBoxObjectFocusMessageListener(_boxFocusMessage);
        }
        
        /// <summary>
        /// Returns the live dictionary, so callers that modify it change the manager's own spawn
        /// map.
        /// </summary>
        public Dictionary<int, BoxObject> getSpawnedBox()
        {
            return spawnedBox;
        }
        
        /// <summary>
        /// Returns the first box in dictionary enumeration order that has the given box type and
        /// commodity type, has no owner and holds at least one sub-item. Returns null if no box
        /// matches.
        /// </summary>
        public BoxObject getAvailableBox(EBoxType _boxType, ECommodityType _commodityType)
        {
            foreach (var _spawnBox in spawnedBox)
            {
                var _boxObj = _spawnBox.Value;
                var _boxTransient = _boxObj.getTransient();

                if (_boxTransient.getBoxType() == _boxType 
                    && _boxTransient.getCommodityType() == _commodityType
                    && _boxObj.getOwner() == null
                    && _boxTransient.getSubItems().Count > 0)
                {
                    return _boxObj;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Runs the base update, then rebinds the spawned object, if any, to the returned
        /// transient. The cast requires a BoxTransient and throws on other types. Returns null when
        /// the server is inactive.
        /// </summary>
        [Server]public override ITransient update(ITransient _item, bool _sendRelations = false)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'Quantum.Core.Data.Transient.ITransient Aquaponics.Box.BoxManager::update(Quantum.Core.Data.Transient.ITransient,System.Boolean)' called when server was not active");
                return default;
            }

            var _itemTransient = base.update(_item, _sendRelations);

            if (spawnedBox.TryGetValue(_item.getId(), out var _boxObject))
            {
                _boxObject.setTransient((BoxTransient)_itemTransient);
            }

            return _itemTransient;
        }
        
        public List<int> getIdBoxesByCommodityType(int _commodityType)
        {
            return databaseBox.getIdBoxesByCommodityType(_commodityType);
        }
        
        /// <summary>
        /// Returns null when no spawned box has this transient id.
        /// </summary>
        public BoxObject getBoxWithId(int _boxId)
        {
            return spawnedBox.GetValueOrDefault(_boxId);
        }

        public static void setMediator(IBoxMediator _boxMediator)
        {
            __mediator = _boxMediator;
        }

        public BoxPersistent getBoxByKey(string _boxKey)
        {
            return databaseBox.getBoxByKey(_boxKey);
        }

        public BoxPersistent getBoxPersistentById(int _boxPersistentId)
        {
            return databaseBox.getBoxById(_boxPersistentId);
        }

        /// <summary>
        /// Creates a box with only a pose set, with no commodity data or sub-items. It adds the box
        /// to the inventory and spawns it, but raises no RPC, so OnBoxDeployed is not fired.
        /// </summary>
        [Server]public void server_deployContainerBox(Vector3 _position, Quaternion _rotation, int _persistentId)
        {
            if (NetworkServer.active is false)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxManager::server_deployContainerBox(UnityEngine.Vector3,UnityEngine.Quaternion,System.Int32)' called when server was not active");
                return;
            }

            var _transient = databaseBox.createTransient<BoxTransient>(_persistentId, true);
            
            _transient.setPosition(_position);
            _transient.setRotation(_rotation);
            
            add(_transient, true);
            
            server_deployBox(_transient);
        }
        
        /// <summary>
        /// Gathers boxes greedily until the remaining capacity reaches zero or below. _firstBox is
        /// always included first and its count is subtracted. For example, with max 10 and a first
        /// box of 4, 6 remain; a matching box of 3 leaves 3, and one of 5 gives -2 and stops,
        /// returning three boxes.
        /// </summary>
        public List<IBoxObject> getHarvestBoxesByCommodity(int _commodityPersistentId, ECommodityQualityState _commodityQuality, int _maxCapacity, IBoxObject _firstBox = null)
        {
            List<IBoxObject> _boxes = new List<IBoxObject>();
            
            if (_firstBox != null)
            {
                _boxes.Add(_firstBox);
                _maxCapacity -= _firstBox.getCommodityCount();
            }
            
            foreach (var _spawnBox in spawnedBox)
            {
                var _boxObj = _spawnBox.Value;
                
                // check if box is on other player hand
                if (_boxObj.getOwner() != null)
                {
                    continue;
                }

                var _boxTransient = _boxObj.getTransient();

                // Box type is read from the object, while commodity id and quality below come from
                // its transient.
                if (_boxObj.getBoxType() != EBoxType.Harvest)
                {
                    continue;
                }
                
                // Prevents _firstBox from being added a second time when the scan reaches it.
                if (_firstBox != null && _firstBox.getId() == _boxObj.getId())
                {
                    continue;
                }

                if (_boxTransient.getCommodityId() != _commodityPersistentId)
                {
                    continue;
                }
                
                if (_boxTransient.getCarryingQualityState() != _commodityQuality)
                {
                    continue;
                }

                var _commodityCount = _boxObj.getCommodityCount();
                
                // A box is added whenever any capacity remains, even if its count overshoots.
                // Boxes with zero commodities are still added. If the first box already meets the
                // capacity, the first match hits the break without being added.
                if (_maxCapacity > 0)
                {
                    _maxCapacity -= _commodityCount;
                    _boxes.Add(_boxObj);
                }

                if (_maxCapacity <= 0)
                {
                    break;
                }
            }

            return _boxes;
        }
    }
}
