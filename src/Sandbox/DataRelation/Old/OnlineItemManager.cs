/*
 * Sends random add, update and remove requests for growbed items through a shared item registrar,
 * driven by input actions, and writes the new pose of dropped items back to the server's records.
 * Client and server both start by loading the growbed database and handing it to the registrar.
 * The client then enables input and raises OnClientStarted. The server hooks each deployed item's
 * drop event so the item's data is updated through the registrar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Sandbox.InputSystem;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using Sandbox.DataRelation.Data;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Sandbox.DataRelation.Old
{
    public class OnlineItemManager : QuantumNetworkBehaviour
    {
        [SerializeField] private GrowbedDatabase itemsDatabase;
        [SerializeField] private ItemRegistrar itemRegistrar;
        [SerializeField] private RandomAreaPicker randomAreaPicker;
        private ItemInputSystem input;
        
        public event System.Action OnClientStarted;

        /// <summary>
        /// The load is awaited before input is created, so no input handler can run, and
        /// OnClientStarted cannot fire, until the registrar holds the loaded database.
        /// </summary>
        public override async void OnStartClient()
        {
            base.OnStartClient();
            
            await load();
            
            input = new ItemInputSystem();
            input.Item.DeployRandomItem.performed += onClickDeployRandomItem;
            input.Item.UpdateRandomItem.performed += onClickUpdateRandomItem;
            input.Item.RemoveRandomItem.performed += onClickRemoveRandomItem;
            input.Item.Enable();
            
            OnClientStarted?.Invoke();
        }
        
        public override async void OnStartServer()
        {
            base.OnStartServer();
            
            // The subscription is made before the await, so deployments raised while the database
            // loads still get a drop handler.
            itemRegistrar.OnBeforeItemDeployed += onBeforeItemDeployed;
            
            await load();
        }
        
        private void onBeforeItemDeployed(DeployableItem _deployableItem)
        {
            ISandboxItem _sandboxItem = _deployableItem.GetComponent<ISandboxItem>();
            // Each deployed item gets its own drop subscription. The drop handler later expects
            // the same GameObject to carry a DeployableItem.
            _sandboxItem.Server_OnDropped += onSandboxItemDropped;
        }

        [Server]
        private void onSandboxItemDropped(ISandboxItem _sandboxItem, Vector3 _position, Quaternion _rotation)
        {
            // The item's data object is changed in place and then sent back to the registrar under
            // its own id.
            var _data = _sandboxItem.getGameObject().GetComponent<DeployableItem>().getData();
            _data.setPosition(_position);
            _data.setRotation(_rotation);
            
            itemRegistrar.server_updateItem(_data.getId(), _data);
        }

        private void onClickUpdateRandomItem(InputAction.CallbackContext _context)
        {
            List<int> _spawnedObjectIds = itemRegistrar.getItems().Select(_item => _item.getId()).ToList();
            
            // Without this guard, indexing into an empty list below would throw.
            if(_spawnedObjectIds.Count == 0)
            {
                return;
            }
            
            // The int overload of Random.Range excludes its upper bound, so with 3 ids the index
            // is 0, 1 or 2.
            int _randomObjectId = _spawnedObjectIds[Random.Range(0, _spawnedObjectIds.Count)];
            // The chosen id is looked up again to get the item itself, which is cast to Growbed
            // before its code is randomised.
            Growbed _data = (Growbed) itemRegistrar.getItems().First(_item => _item.getId() == _randomObjectId);
            _data.setRandomCode();
            
            itemRegistrar.cmdUpdateItem(_randomObjectId, _data);
        }
        
        private void onClickRemoveRandomItem(InputAction.CallbackContext _context)
        {
            List<int> _spawnedObjectIds = itemRegistrar.getItems().Select(_item => _item.getId()).ToList();
            
            if(_spawnedObjectIds.Count == 0)
            {
                return;
            }
            
            int _randomObjectId = _spawnedObjectIds[Random.Range(0, _spawnedObjectIds.Count)];
            itemRegistrar.cmdRemoveItem(_randomObjectId);
        }
        
        private void onClickDeployRandomItem(InputAction.CallbackContext _context)
        {
            List<GrowbedPersistent> _persistents = itemsDatabase.getSerializableObjectPersistents();
            // The index falls in 0 to Count - 1.
            int _randomIndex = Random.Range(0, _persistents.Count);
            var _randomPersistent = _persistents[_randomIndex];
            var _randomPosition = randomAreaPicker.getRandomPosition();
            
            itemRegistrar.cmdAddItem(_randomPersistent.getId(), _randomPosition);
        }
        
        public async Task load()
        {
            await itemsDatabase.load();
            itemRegistrar.setItemsDatabase(itemsDatabase);
        }

        /// <summary>
        /// Item이 배치될 때 마다 호출하는 함수를 지정합니다.
        /// </summary>
        /// <param name="_action">Item이 배치될 때 마다 호출할 함수</param>
        public void setOnItemDeployedAction(System.Action<DeployableItem> _action)
        {
            // Handlers are added to the same event the server uses and are never removed here, so
            // repeated calls stack up.
            itemRegistrar.OnBeforeItemDeployed += _action;
        }
    }
}
