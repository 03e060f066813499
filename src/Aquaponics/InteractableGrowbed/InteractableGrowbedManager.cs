/*
 * Networked manager that connects the growbed inventory component on the same object to the game's
 * input, networking and UI. On awake it gives the inventory its prefab, its commodity database and
 * this object as listener. On start it awaits both databases before the inventory loads its
 * growbeds. On clients, the inventory reports clicks, focus and holds here; these are filtered by
 * ownership and by the current interaction mode, then passed to a registered listener or callback.
 * Changes to growbeds and commodities go to the server as Mirror commands and are applied through
 * the inventory. The server also drives per-tick growbed updates from the game tick manager.
 */
using System;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Commodity;
using Aquaponics.GameTick;
using Aquaponics.InputSystem;
using Aquaponics.InteractableSystem;
using RENNOVIA.UI.Notification;
using Mirror;
using Quantum.Core.Common;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;

namespace Aquaponics.InteractableGrowbed
{
    public class InteractableGrowbedManager : Quantum.Core.Objects.QuantumNetworkBehaviour, IInteractableGrowbedListener
    {
        #region Variables

        /// <summary>
        /// Raised on the server whenever the inventory raises its own growbed-start event, so
        /// outside code can subscribe here instead of to the inventory.
        /// </summary>
        public event Action<InteractableGrowbedItem> OnGrowbedStartServer;

        [SerializeField]
        private DatabaseAquaponicsGrowbed databaseAquaponicsGrowbed;

        [SerializeField]
        private Aquaponics.Commodity.DatabaseCommodity databaseCommodity;

        [SerializeField]
        private InteractableGrowbedItem interactableGrowbedPrefab;

        /// <summary>
        /// Optional; when left null, deploying a commodity shows no effect.
        /// </summary>
        [SerializeField]
        private GameObject deployEffectPrefab;

        [SerializeField]
        protected float pickupRange = 100.0f;

        [SerializeField]
        protected LayerMask groundLayer;

        [SerializeField]
        protected LayerMask itemLayer;

        private InteractableGrowbedInventory growbedInventory;

        private HSMInputAction inputAction;

        private Camera mainCamera;

        /// <summary>
        /// Harvest-mode click handler set by setActionOnClickCommodity; it is invoked only after
        /// the ownership and mode checks in onClickCommodity pass.
        /// </summary>
        private System.Action<InteractableGrowbedItem, InteractableCommodity> actionOnClickCommodity;

        /// <summary>
        /// Put-commodity click handler set by setActionOnClickStorage; it is invoked only in
        /// PutCommodity mode on a growbed with no owner.
        /// </summary>
        private System.Action<IInteractableGrowbed, IInteractableGrowbedStorage> actionOnClickStorage;

        /// <summary>
        /// Receives growbed and commodity interaction events. Every forward uses a null-conditional
        /// call, so events are silently dropped until setGrowbedManagerListener is called.
        /// </summary>
        private IGrowbedManagerListener growbedManagerListener = null;

        /// <summary>
        /// Starts as DeployGrowbed, but this initializer does not call changeToDeployGrowbedMode,
        /// so the inventory's enabled interactables are not changed to match it here.
        /// </summary>
        private EInteractMode currentInteractMode = EInteractMode.DeployGrowbed;

        #endregion Variables

        #region Unity method

        protected override void onAwake()
        {
            base.onAwake();

            // The inventory must be a component on the same GameObject. If it is missing,
            // GetComponent returns null and the setup calls below throw.
            growbedInventory = GetComponent<InteractableGrowbedInventory>();
            growbedInventory.setPrefab(interactableGrowbedPrefab);
            growbedInventory.setInteractableGrowbedListener(this);
            growbedInventory.setDatabaseCommodity(databaseCommodity);
        }

        /// <summary>
        /// This is async void, so exceptions from the database loads are not returned to a caller.
        /// The awaits run in order: growbeds first, then commodities.
        /// </summary>
        protected override async void onStart()
        {
            base.onStart();

            await databaseAquaponicsGrowbed.load();
            await databaseCommodity.load();
            // Runs only after both databases have loaded and after onAwake has given the inventory
            // its prefab, listener and commodity database, which loading growbeds can depend on.
            growbedInventory.loadGrowbed();
        }

        // This is invoked on the server when the server is started - including when a host is started.
        public override void OnStartServer()
        {
            base.OnStartServer();
            // Server-only subscription. Each game tick calls GameTickManager_serverOnTickUpdate,
            // which advances every growbed through the inventory.
            GameTickManager.getInstance().OnTickUpdate += GameTickManager_serverOnTickUpdate;
            growbedInventory.OnGrowbedStartServer += GrowbedInventory_onGrowbedStartServer;
        }

        public override void OnStopServer()
        {
            // Unsubscribes the handlers added in OnStartServer. Without this, the tick singleton
            // would keep calling into a stopped server, and a restart would add a second
            // subscription so each tick ran twice.
            GameTickManager.getInstance().OnTickUpdate -= GameTickManager_serverOnTickUpdate;
            growbedInventory.OnGrowbedStartServer -= GrowbedInventory_onGrowbedStartServer;
            base.OnStopServer();
        }

        // This is invoked on clients when the server has caused this object to be spawned.
        // The override marks this as a client callback, or local in other scripts.
        public override void OnStartClient()
        {
            base.OnStartClient();

            // The camera is cached once when the client starts.
            mainCamera = Camera.main;
            // The input action asset exists only after this point. enableInteractToGrowbed and
            // disableInteractToGrowbed dereference it, so calling them before the client has
            // started throws a NullReferenceException.
            inputAction = new HSMInputAction();
            inputAction.Item.Interact.started += onClickInteractItem;
            inputAction.Enable();

            enableInteractToGrowbed();
        }

        #endregion Unity method

        #region Self method

        public void setGrowbedManagerListener(IGrowbedManagerListener _growbedManagerListener)
        {
            growbedManagerListener = _growbedManagerListener;
        }

        /// <summary>
        /// In PutCommodity mode only growbed storages react, so onClickStorage is the only click
        /// path that reaches its callback.
        /// </summary>
        public void changeToDeployCommodityMode()
        {
            currentInteractMode = EInteractMode.PutCommodity;
            growbedInventory.disableInteractGrowbeds();
            growbedInventory.disableInteractCommodities();
            growbedInventory.enableInteractStorages();
        }

        /// <summary>
        /// In HarvestCommodity mode only commodities react, and onClickCommodity forwards clicks to
        /// the harvest callback.
        /// </summary>
        public void changeToHarvestCommodityMode()
        {
            currentInteractMode = EInteractMode.HarvestCommodity;
            growbedInventory.disableInteractGrowbeds();
            growbedInventory.disableInteractStorages();
            growbedInventory.enableInteractCommodities();
        }

        /// <summary>
        /// Growbeds and commodities both stay interactive. A commodity clicked in this mode only
        /// shows a hint or a warning, because onClickCommodity requires HarvestCommodity.
        /// </summary>
        public void changeToDeployGrowbedMode()
        {
            currentInteractMode = EInteractMode.DeployGrowbed;
            growbedInventory.enableInteractGrowbeds();
            growbedInventory.disableInteractStorages();
            growbedInventory.enableInteractCommodities();
        }

        /// <summary>
        /// Enables only the Item.Interact action, leaving the rest of the input asset as it is.
        /// </summary>
        public void enableInteractToGrowbed()
        {
            inputAction.Item.Interact.Enable();
        }

        public void disableInteractToGrowbed()
        {
            inputAction.Item.Interact.Disable();
        }

        private Vector2 getRaycastDropPosition()
        {
            Vector2 dropPosition = inputAction.Player.RaycastDropPosition.ReadValue<Vector2>();
            return dropPosition;
        }

        #endregion Self method

        #region Interact grwobed

        private void onClickInteractItem(UnityEngine.InputSystem.InputAction.CallbackContext _obj)
        {
        }

        private int getIdFromKeyboard()
        {
            for (UnityEngine.InputSystem.Key key = UnityEngine.InputSystem.Key.Digit1; key <= UnityEngine.InputSystem.Key.Digit9; key++)
            {
                if (UnityEngine.InputSystem.Keyboard.current[key].isPressed)
                {
                    int id = (int)key - (int)UnityEngine.InputSystem.Key.Digit1 + 1;
                    return id;
                }
            }

            return -1;
        }

        private void deployGrowbed(int _growbedTypeId)
        {
            if (_growbedTypeId == -1)
            {
                return;
            }

            Ray ray = mainCamera.ScreenPointToRay(getRaycastDropPosition());
            RaycastHit hitInfo;

            if (Physics.Raycast(ray, out hitInfo, pickupRange, groundLayer))
            {
                Vector3 position = hitInfo.point;

                cmdDeployItem(_growbedTypeId, position, Quaternion.identity);
            }
        }

        /// <summary>
        /// requiresAuthority = false lets any client call this command; the body runs on the
        /// server. The new transient is placed at the given position and rotation and marked as not
        /// yet moved, and isUnmovedGrowbedExists reports that flag through the inventory.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdDeployItem(int _idGrowbed, Vector3 _dropPosition, Quaternion _rotation)
        {
            AquaponicsGrowbedTransient newGrowbedTransient = databaseAquaponicsGrowbed.createTransient<AquaponicsGrowbedTransient>(_idGrowbed, true);
            newGrowbedTransient.setPosition(_dropPosition);
            newGrowbedTransient.setRotation(_rotation);
            newGrowbedTransient.setMovedOnce(false);

            growbedInventory.add(newGrowbedTransient, true);
        }


        /// <summary>
        /// Any client can request the removal; the inventory deletes the growbed by its transient
        /// id on the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdDeleteGrowbed(int _growbedTransientId)
        {
            growbedInventory.server_removeGrowbed(_growbedTransientId);
        }


        #endregion

        #region Interact

        #region Growbed

        /// <summary>
        /// If a growbed has any owner, the click stops here, even when the owner is the local
        /// player. The notification is shown only when the owner is someone else.
        /// </summary>
        public void onClickGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (_interactableGrowbed.isOwnerExist() == true)
            {
                if (_interactableGrowbed.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    string message = LangExtension.translate("This growbed is currently being processed by your employee.");
                    NotificationView.getInstance().showNotification(message, true, true);
                }
                return;
            }

            growbedManagerListener?.onClickGrowbed(_interactableGrowbed, _interactionType);
        }

        public void onFocusGrowbed(IInteractableGrowbed _interactableGrowbed, float _distance)
        {
            growbedManagerListener?.onFocusGrowbed(_interactableGrowbed, _distance);
        }

        public void onLostFocusGrowbed(IInteractableGrowbed _interactableGrowbed)
        {
            growbedManagerListener?.onLostFocusGrowbed(_interactableGrowbed);
        }

        /// <summary>
        /// Unlike clicks, a hold is allowed when the local player owns the growbed.
        /// isOwnerNotLocalPlayer blocks it only when a different owner exists.
        /// </summary>
        public void onStartHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (isOwnerNotLocalPlayer(_interactableGrowbed) == true)
            {
                string message = LangExtension.translate("This growbed is currently being processed by your employee.");
                NotificationView.getInstance().showNotification(message, true, true);
                return;
            }

            growbedManagerListener?.onStartHoldGrowbed(_interactableGrowbed, _interactionType);
        }

        /// <summary>
        /// Cancel and perform are dropped silently for foreign-owned growbeds; only the start of a
        /// hold shows the notification.
        /// </summary>
        public void onCancelHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (isOwnerNotLocalPlayer(_interactableGrowbed) == true)
            {
                return;
            }

            growbedManagerListener?.onCancelHoldGrowbed(_interactableGrowbed, _interactionType);
        }

        public void onPerformHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (isOwnerNotLocalPlayer(_interactableGrowbed) == true)
            {
                return;
            }

            growbedManagerListener?.onPerformHoldGrowbed(_interactableGrowbed, _interactionType);
        }

        /// <summary>
        /// Progress updates skip the ownership check, so the listener receives them regardless of
        /// owner.
        /// </summary>
        public void onUpdateHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType, float _normalizedPercentage)
        {
            growbedManagerListener?.onUpdateHoldGrowbed(_interactableGrowbed, _interactionType, _normalizedPercentage);
        }

        /// <summary>
        /// Returns true only when an owner exists and is not the local player's NetworkIdentity. An
        /// unowned growbed, or one owned by the local player, returns false.
        /// </summary>
        private bool isOwnerNotLocalPlayer(IInteractableGrowbed _interactableGrowbed)
        {
            if (_interactableGrowbed.isOwnerExist() == true)
            {
                NetworkIdentity owner = _interactableGrowbed.getOwner();
                NetworkIdentity localPlayer = Seed.NetworkManager.getLocalPlayer();
                if (owner != localPlayer)
                {
                    return true;
                }
            }

            return false;
        }


        #endregion Growbed

        /// <summary>
        /// A commodity type id of -1 means no type was chosen and nothing is sent. The growbed goes
        /// to the server as its NetworkIdentity and the storage as its slot index, both of which
        /// Mirror can send as command arguments.
        /// </summary>
        public void deployCommodity(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage, int _commodityTypeId)
        {
            if (_commodityTypeId == -1)
            {
                return;
            }

            int idSlot = _interactableStorage.getIdSlot();

            cmdDeployCommodityToGrowbed(_interactableGrowbed.getNetIdentity(), idSlot, _commodityTypeId);
        }

        /// <summary>
        /// Runs on the server. The growbed is resolved from the NetworkIdentity; if that object has
        /// no IInteractableGrowbed component, the request is ignored.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmdDeployCommodityToGrowbed(NetworkIdentity _networkIdentity, int _idSlot, int _commodityTypeId)
        {
            IInteractableGrowbed interactableGrowbed = _networkIdentity.GetComponent<IInteractableGrowbed>();
            if (interactableGrowbed != null)
            {
                server_deployCommodity(interactableGrowbed, _idSlot, _commodityTypeId);
            }
        }

        /// <summary>
        /// The [Server] attribute keeps this from running where the server is not active. The
        /// commodity is added under the growbed's transient id, and the effect uses a plain
        /// Instantiate on the machine running this method.
        /// </summary>
        [Server]
        private void server_deployCommodity(IInteractableGrowbed _growbedItem, int _idSlot, int _commodityTypeId)
        {
            ICommodityTransient commodityTransient = createNewCommodityTransient(_idSlot, _commodityTypeId);
            growbedInventory.server_addCommodity(_growbedItem.getTransient().getId(), commodityTransient);
            showDeployCommodityEffect(_growbedItem, _idSlot);
        }

        #region Commodity

        /// <summary>
        /// Every new commodity starts at a growth value of 0.1 in the given slot. Fish always start
        /// at health 100. Plants start at 100 or 30, depending on isRandomizedHealthy. Other
        /// commodity types have no health set here.
        /// </summary>
        private ICommodityTransient createNewCommodityTransient(int _idSlot, int _commodityTypeId)
        {
            ICommodityTransient commodityTransient = databaseCommodity.createTransient<CommodityTransient>(_commodityTypeId, true);

            commodityTransient.setGrowthPercent(0.1f);
            commodityTransient.setSlotId(_idSlot);

            // The random roll is made for every commodity, even though only plants use the result.
            float defaultHealth = isRandomizedHealthy() == true ?
                                    100.0f
                                    : 30.0f;

            if (commodityTransient.getCommodityType() == ECommodityType.Plant)
            {
                commodityTransient.setHealth(defaultHealth);
            }
            else if (commodityTransient.getCommodityType() == ECommodityType.Fish)
            {
                commodityTransient.setHealth(100.0f);
            }

            return commodityTransient;
        }

        /// <summary>
        /// Random.Range with floats draws from 1 to 100, so values above 10 make up 90 of the
        /// 99-wide range. That gives about a 91% chance of returning true, which means full health
        /// for a plant. For example, a roll of 7.3 returns false and the plant starts at 30.
        /// </summary>
        private bool isRandomizedHealthy()
        {
            float randomPercentage = UnityEngine.Random.Range(1.0f, 100.0f);
            return randomPercentage > 10.0f;
        }

        private void showDeployCommodityEffect(IInteractableGrowbed _growbedItem, int _idSlot)
        {
            if (deployEffectPrefab == null)
            {
                return;
            }

            // The storage for the slot may be null, for example when the id matches no slot; in
            // that case no effect is spawned.
            IInteractableGrowbedStorage storage = _growbedItem.getStorageInSlot(_idSlot);

            if (storage != null)
            {
                Instantiate(deployEffectPrefab.gameObject, storage.getTransform().position, Quaternion.identity);
            }
        }

        public void setActionOnClickCommodity(Action<InteractableGrowbedItem, InteractableCommodity> _onClickCommodity, Action _onComplete = null)
        {
            actionOnClickCommodity = _onClickCommodity;
        }

        /// <summary>
        /// Checks run in order: any owner blocks the click (with a notice only for a foreign
        /// owner); outside HarvestCommodity mode a sick commodity gets the removal hint and a
        /// healthy one gets the harvest-box hint; only then is the harvest callback invoked.
        /// </summary>
        public void onClickCommodity(InteractableGrowbedItem _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            if (_interactableGrowbedItem.isOwnerExist() == true)
            {
                if (_interactableGrowbedItem.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    string message = LangExtension.translate("This growbed is currently being processed by your employee.");
                    NotificationView.getInstance().showNotification(message, true, true);
                }
                return;
            }

            if (currentInteractMode != EInteractMode.HarvestCommodity)
            {
                if (_interactableCommodity.isSick() == true)
                {
                    string message = LangExtension.translate("This commodity is infected and will die. Hold to remove it.");
                    NotificationView.getInstance().showNotification(message, true, true);
                }
                else
                {
                    showNotificationToTakeHarvestBox();
                }
                return;
            }

            actionOnClickCommodity?.Invoke(_interactableGrowbedItem, _interactableCommodity);
        }

        private static void showNotificationToTakeHarvestBox()
        {
            string message = LangExtension.translate("Take the harvest box first to collect the commodities");
            NotificationView.getInstance().showNotification(message, true, true);
        }

        #endregion Commodity

        #region Storage

        public void setActionOnClickStorage(Action<IInteractableGrowbed, IInteractableGrowbedStorage> _actionOnClickStorage)
        {
            actionOnClickStorage = _actionOnClickStorage;
        }

        /// <summary>
        /// The mode check comes first, so clicks outside PutCommodity mode are dropped without any
        /// notification, even on growbeds owned by someone else.
        /// </summary>
        public void onClickStorage(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage)
        {
            if (currentInteractMode != EInteractMode.PutCommodity)
            {
                return;
            }

            if (_interactableGrowbed.isOwnerExist() == true)
            {
                if (_interactableGrowbed.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    string message = LangExtension.translate("This growbed is currently being processed by your employee.");
                    NotificationView.getInstance().showNotification(message, true, true);
                }
                return;
            }

            actionOnClickStorage?.Invoke(_interactableGrowbed, _interactableStorage);
        }

        #endregion Storage

        #region Removal Commodity

        /// <summary>
        /// The commodity's transient is cast to BaseTransient to read its id. If it is a different
        /// type, the cast throws InvalidCastException before anything is sent.
        /// </summary>
        public void removeCommodity(IInteractableGrowbed _interactableGrowbed, InteractableCommodity _interactableCommodity)
        {
            cmdRemoveCommodityFromGrowbed(_interactableGrowbed.getNetIdentity(), ((Quantum.Core.Data.Transient.BaseTransient)_interactableCommodity.getTransient()).getId());
        }

        /// <summary>
        /// Runs on the server. If the identity has no growbed component, the request is dropped.
        /// Otherwise the commodity is removed by id from that growbed's transient in the inventory.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmdRemoveCommodityFromGrowbed(NetworkIdentity _growbedNetIdentity, int _commodityId)
        {
            IInteractableGrowbed interactableGrowbed = _growbedNetIdentity.GetComponent<IInteractableGrowbed>();
            if (interactableGrowbed != null)
            {
                server_removeCommodity(interactableGrowbed, _commodityId);
            }
        }

        [Server]
        private void server_removeCommodity(IInteractableGrowbed _growbedItem, int _commodityId)
        {
            growbedInventory.server_removeCommodity(_growbedItem.getTransient().getId(), _commodityId);
        }

        #endregion Removal Commodity

        #region Update Stat by fertilizer

        /// <summary>
        /// Any client may call this. The float is passed unchanged to the inventory for the growbed
        /// with the given id; no range check is made here.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_UpdateNutrientPercentageEffect(int _idGrowbed, float _nutrientPercentageEffect)
        {
            growbedInventory.server_updateNutrientPercentageEffect(_idGrowbed, _nutrientPercentageEffect);
        }

        #endregion Update Stat by fertilizer

        #region Update Special Percentage by fertilizer

        [Command(requiresAuthority = false)]
        public void cmd_UpdateSpecialCommodityPercentageEffect(int _idGrowbed, float _specialCommodityPercentageEffect)
        {
            growbedInventory.server_updateSpecialCommodityPercentageEffect(_idGrowbed, _specialCommodityPercentageEffect);
        }

        #endregion Update Special Percentage by fertilizer

        #endregion Interact

        #region Update

        /// <summary>
        /// Called once per game tick through the subscription made in OnStartServer.
        /// </summary>
        [Server]
        private void GameTickManager_serverOnTickUpdate()
        {
            growbedInventory.server_updateGrowbedsPerTick();
        }

        #endregion Update

        public string getGrowbedKey(int _persistentId)
        {
            return databaseAquaponicsGrowbed.getKey(_persistentId);
        }

        public string getGrowbedName(int _persistentId)
        {
            // Looks up the stored name by persistent id and passes it through the translation
            // extension, so the result is in the current language.
            return databaseAquaponicsGrowbed.getName(_persistentId).translate();
        }

        /// <summary>
        /// Reads the growbed's current scene transform and writes that position and rotation into
        /// the inventory's record for its transient id.
        /// </summary>
        public void server_updatePositionAndRotation(IInteractableGrowbed _interactableGrowbed)
        {
            int id = _interactableGrowbed.getTransient().getId();
            Vector3 position = _interactableGrowbed.getTransform().position;
            Quaternion rotation = _interactableGrowbed.getTransform().rotation;
            growbedInventory.server_UpdatePositionAndRotation(id, position, rotation);
        }

        public void onMoveGrowbedCompleted(IInteractableGrowbed _interactableGrowbed)
        {
            growbedManagerListener?.onMoveGrowbedCompleted(_interactableGrowbed);
        }

        /// <summary>
        /// Of the four commodity hold callbacks, only the start of a hold checks ownership, with
        /// the same rule as a click: any owner blocks, and only a foreign owner triggers the
        /// notice. Cancel, perform and update are always forwarded.
        /// </summary>
        public void onStartHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            if (_interactableGrowbedItem.isOwnerExist() == true)
            {
                if (_interactableGrowbedItem.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    string message = LangExtension.translate("This growbed is currently being processed by your employee.");
                    NotificationView.getInstance().showNotification(message, true, true);
                }
                return;
            }

            growbedManagerListener?.onStartHoldCommodity(_interactableGrowbedItem, _interactableCommodity);
        }

        public void onCancelHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            growbedManagerListener?.onCancelHoldCommodity(_interactableGrowbedItem, _interactableCommodity);
        }

        public void onPerformHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            growbedManagerListener?.onPerformHoldCommodity(_interactableGrowbedItem, _interactableCommodity);
        }

        public void onUpdateHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity, float _normalizedPercentage)
        {
            growbedManagerListener?.onUpdateHoldCommodity(_interactableGrowbedItem, _interactableCommodity, _normalizedPercentage);
        }

        public bool isGrowbedLocked(int _idPersistent)
        {
            return databaseAquaponicsGrowbed.isLocked(_idPersistent);
        }

        /// <summary>
        /// Re-raises the inventory's server event as this class's OnGrowbedStartServer. It is
        /// subscribed only between OnStartServer and OnStopServer.
        /// </summary>
        private void GrowbedInventory_onGrowbedStartServer(InteractableGrowbedItem _growbed)
        {
            OnGrowbedStartServer?.Invoke(_growbed);
        }

        /// <summary>
        /// Ownership is set through the inventory's server method, which the ownership checks in
        /// the click and hold handlers later read.
        /// </summary>
        public void setGrowbedOwner(int _growbedId, NetworkIdentity _netIdentity)
        {
            growbedInventory.server_setGrowbedOwner(_growbedId, _netIdentity);
        }

        public IInteractableGrowbed getGrowbedById(int _growbedId)
        {
            return growbedInventory.getGrowbedById(_growbedId);
        }

        /// <summary>
        /// These lookups pass through to the inventory unchanged, including whatever it returns
        /// when no growbed matches.
        /// </summary>
        public IInteractableGrowbed getAvailableGrowbedWithEmptyStorage(ECommodityType _commodityType)
        {
            return growbedInventory.getAvailableGrowbedWithEmptyStorage(_commodityType);
        }

        public IInteractableGrowbed getAvailableGrowbedWithSickCommodity()
        {
            return growbedInventory.getAvailableGrowbedWithSickCommodity();
        }

        public IInteractableGrowbed getAvailableGrowbedWithHarvestable()
        {
            return growbedInventory.getAvailableGrowbedWithHarvestable();
        }

        public void enableInteractGrowbeds()
        {
            growbedInventory.enableInteractGrowbeds();
        }

        public void disableInteractGrowbeds()
        {
            growbedInventory.disableInteractGrowbeds();
        }

        public bool isUnmovedGrowbedExists()
        {
            return growbedInventory.isUnmovedGrowbedExists();
        }
    }
}
