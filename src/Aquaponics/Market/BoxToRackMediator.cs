/*
 * Handles the local player's work with boxes and shelves: picking up, carrying and putting down
 * boxes, moving commodities from a carried box onto a shelf one item at a time, gathering several
 * harvest boxes into a carried container, and selling empty boxes or shelves. It registers itself
 * with the rack and box managers as their click, hold and focus-message listener. Each interaction
 * passes checks on ownership, the carried item, commodity id, quality and capacity before objects
 * are animated with ObjectCurveMover. The managers, mostly reached through Mirror commands, then
 * change the shared box and rack state. Box ownership set through cmdSetOwner works as a claim: a
 * box is claimed for the local player before work starts and released when the work ends or is
 * refused. The player reference only exists after the client's OnlinePlayer has started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Aquaponics.Box;
using Aquaponics.Rack;
using Aquaponics.Player;
using RENNOVIA.UI.Legend;
using Mirror;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using Quantum.Core.Common;
using UnityEngine.InputSystem;
using Quantum.Seed.Modules.Language;
using Unity.Mathematics;
using Quantum.Core.Objects;
using RENNOVIA.UI.Notification;
using Quantum.Core.Data.Transient;
using Aquaponics.CurveMover;
using RENNOVIA.utils;
using Aquaponics.StorageSell;
using Aquaponics.Character;
using Hydroponic.DailyReport;
using Aquaponics.Commodity;
using Aquaponics.InteractableSystem;
using Aquaponics.FocusItemInteraction;
using Newtonsoft.Json.Linq;

namespace Aquaponics.Market
{
    /// <summary>
    /// Implements the box click, rack click, box hold and box focus-message listener interfaces, so
    /// the managers call back into this object once onStart has registered it. The Command methods
    /// below run on the server when called from a client.
    /// </summary>
    public class BoxToRackMediator : QuantumNetworkBehaviour, Box.IBoxObjectClicked, IRackObjectClickedListener, IBoxObjectHoldListener, Box.IBoxObjectFocusMessage
    {

        /// <summary>
        /// Loaded asynchronously in onStart. Every commodity type lookup and every transient
        /// created here depends on it.
        /// </summary>
        [SerializeField] private Commodity.DatabaseCommodity databaseCommodity;
        /// <summary>
        /// Supplies sale price and display name: by key for boxes, by persistent id for shelves.
        /// </summary>
        [SerializeField] private Rack.Data.DatabaseRack databaseRack;

        [SerializeField] private RackManager rackManager;

        [SerializeField] public Box.BoxManager boxManager;

        /// <summary>
        /// World position where deployHarvestBox asks the box manager to spawn a harvest box.
        /// </summary>
        [SerializeField] private Transform boxDeployPoint;

        [SerializeField] private PlayerInteractableRackMediator playerInteractableRackMediator;

        /// <summary>
        /// Raised with the commodity persistent id and the rack each time a single item lands on a
        /// shelf, so one box emptied onto a shelf raises it once per item.
        /// </summary>
        public event Action<int, IRackObject> OnCommodityDeployedToRack;
        /// <summary>
        /// Raised after a picked-up box has settled in the player's hands, or after a batch
        /// transfer into a carried container finishes; in that case it receives the container.
        /// </summary>
        public Action<Box.IBoxObject> OnTakeBox;
        /// <summary>
        /// Raised inside the put-down completion callback, before the box is removed or released.
        /// </summary>
        public Action<Box.IBoxObject> OnPutBox;
        /// <summary>
        /// Receives hold events only after this class's own interaction filters and, for a hold
        /// start, its collection checks have passed.
        /// </summary>
        private Box.IBoxObjectHoldListener boxObjectHoldListener;
        /// <summary>
        /// Null until onPlayerStarted runs. putBox and getBoxObjectOnPlayer check for that, but
        /// isCanTakeBox, takeBox and the transfer coroutines use it directly.
        /// </summary>
        private OnlinePlayer player;
        private bool isTakingBox;
        /// <summary>
        /// True from the start of a put-down until its curve movement completes. While it is set,
        /// isCanTakeBox refuses every take.
        /// </summary>
        private bool isPutingBox;

        protected override void onAwake()
        {
            base.onAwake();
            // Subscribed here rather than after the await in onStart, so a player start that
            // happens while the commodity database is still loading is not missed.
            OnlinePlayer.OnClientStarted += onPlayerStarted;
        }

        protected override async void onStart()
        {
            base.onStart();

            // Because onStart is async void, Unity continues as soon as this await starts.
            // Listeners and input are hooked only after the database has loaded, so no click can
            // reach code that looks up commodities before then.
            await databaseCommodity.load();

            rackManager.setRackObjectClickedListener(this);
            boxManager.setListenerBoxClicked(this);
            boxManager.setListenerBoxHold(this);
            boxManager.setListenerBoxFocusMessage(this);

            InputManager.Player.ReleaseCarryingObject.started += InputManager_ReleaseCarryingObject;
            boxManager.OnBoxDeployed += BoxManager_onBoxDeployed;

            // Name-based Invoke enables rack interaction after one second. onPlayerStarted
            // schedules the same call again two seconds after the player appears.
            Invoke("enableInteractRacks", 1f);
        }

        /// <summary>
        /// Removes the same static, input and manager subscriptions added in onAwake and onStart,
        /// so the shared events stop calling a destroyed instance.
        /// </summary>
        private void OnDestroy()
        {
            boxObjectHoldListener = null;
            playerInteractableRackMediator = null;
            OnlinePlayer.OnClientStarted -= onPlayerStarted;
            boxManager.OnBoxDeployed -= BoxManager_onBoxDeployed;
            InputManager.Player.ReleaseCarryingObject.started -= InputManager_ReleaseCarryingObject;
        }

        public void setPlayerInteractableRackMediator(PlayerInteractableRackMediator _mediator)
        {
            playerInteractableRackMediator = _mediator;
        }

        public void setBoxObjectHoldListener(Box.IBoxObjectHoldListener _listener)
        {
            boxObjectHoldListener = _listener;
        }

        /// <summary>
        /// A harvest box deployed with the local player as caller is claimed and picked up at once
        /// through clickBox. Other box types and boxes deployed for other players are ignored.
        /// </summary>
        private void BoxManager_onBoxDeployed(Box.BoxObject _box, NetworkIdentity _caller)
        {
            if (_box.getTransient().getBoxType() == Box.Data.EBoxType.Harvest && _caller == NetworkClient.localPlayer)
            {
                clickBox(_box);
            }
        }

        /// <summary>
        /// Runs on the server. requiresAuthority = false lets any client call it without owning
        /// this object. The commodity type is resolved on the server from the persistent id, and
        /// generateCommodityOnSellStorage is handed over to fill the new box's storage.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmd_deployBoxSeed(Vector3 _position, int _idBox, int _idPersistentCommodity)
        {
            Commodity.ECommodityType commodityType = databaseCommodity.getCommodityType(_idPersistentCommodity);
            boxManager.server_deploySeedBox(_position, Quaternion.identity, _idBox, _idPersistentCommodity, Commodity.ECommoditySellType.Seed, commodityType, generateCommodityOnSellStorage);
        }

        /// <summary>
        /// Same path as the seed deploy, but it keeps the caller's rotation and marks the sell type
        /// as Harvest.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmd_deployPlacedHarvestBox(Vector3 _position, Quaternion _rotation, int _idBox, int _idPersistentCommodity)
        {
            Commodity.ECommodityType commodityType = databaseCommodity.getCommodityType(_idPersistentCommodity);
            boxManager.server_deploySeedBox(_position, _rotation, _idBox, _idPersistentCommodity, Commodity.ECommoditySellType.Harvest, commodityType, generateCommodityOnSellStorage);
        }

        /// <summary>
        /// Creates one sell transient per storage slot, all with the same persistent id. A storage
        /// with a maximum of 6 yields 6 items, each with its own random child rotation. Null
        /// results are skipped, so the list can be shorter than the maximum.
        /// </summary>
        private List<ITransient> generateCommodityOnSellStorage(int _persistentId, ISellStorage _storage)
        {
            List<ITransient> _listChild = new List<ITransient>();
            int _counter = _storage.getMaxStorageCount();
            for (int i = 0; i < _counter; i++)
            {
                Commodity.CommoditySellTransient _commoditySellTransient = createCommoditySellTransient(_persistentId, _storage);
                if (_commoditySellTransient != null)
                {
                    _listChild.Add(_commoditySellTransient);
                }
            }
            return _listChild;
        }

        /// <summary>
        /// Builds a full set of items for a rack from the commodity held by its
        /// RackCommoditySynchronizer. It returns an empty list when that component or its commodity
        /// is missing.
        /// </summary>
        private List<ITransient> generateInitCommodityOnRack(Rack.RackObject _rack)
        {
            List<ITransient> _listChild = new List<ITransient>();
            CommoditySynchronizer.RackCommoditySynchronizer _commoditySynchronizer;
            if (!_rack.TryGetComponent(out _commoditySynchronizer))
            {
                return _listChild;
            }
            Commodity.CommodityPersistent _commodity = _commoditySynchronizer.commodity;
            if (_commodity == null)
            {
                return _listChild;
            }
            StorageSell.ISellStorage _sellStorage = _rack.getSellStorage();
            _listChild = generateCommodityOnSellStorage(_commodity.getId(), _sellStorage);
            return _listChild;
        }

        /// <summary>
        /// With a storage, the rotation starts from the container's rotation and randomizes the
        /// axes the commodity flags. With a null storage the transient keeps its default child
        /// rotation.
        /// </summary>
        private Commodity.CommoditySellTransient createCommoditySellTransient(int _persistentId, ISellStorage _storage)
        {
            Commodity.CommoditySellTransient _commodity = databaseCommodity.createTransient<Commodity.CommoditySellTransient>(_persistentId);
            if (_storage != null)
            {
                Transform _container = _storage.getContainer();
                Quaternion _childRotationRandom = getChildRotation(_container.transform.rotation, _commodity.getRandomRotationBool());
                _commodity.setChildRotation(_childRotationRandom);
            }
            return _commodity;
        }

        /// <summary>
        /// Client-side entry points that forward their arguments unchanged to the server commands
        /// above.
        /// </summary>
        public void deployBoxSeed(Vector3 _position, int _idBox, int _idPersistentCommodity)
        {
            cmd_deployBoxSeed(_position, _idBox, _idPersistentCommodity);
        }

        public void deployPlacedHarvestBox(Vector3 _position, Quaternion _rotation, int _idBox, int _idPersistentCommodity)
        {
            cmd_deployPlacedHarvestBox(_position, _rotation, _idBox, _idPersistentCommodity);
        }

        /// <summary>
        /// Reacts in the started phase only while the control reads as pressed. putBox itself
        /// returns when nothing is carried.
        /// </summary>
        private void InputManager_ReleaseCarryingObject(InputAction.CallbackContext _context)
        {
            if (_context.control.IsPressed())
            {
                putBox();
            }
        }

        /// <summary>
        /// The sender is cast straight to GameObject, so any other sender type throws
        /// InvalidCastException. Rack interaction is re-enabled two seconds later.
        /// </summary>
        private void onPlayerStarted(object _sender, EventArgs _eventArgs)
        {
            Debug.Log("onPlayerStarted: " + _sender);
            GameObject _entityPlayer = (GameObject)_sender;
            this.player = _entityPlayer.GetComponent<OnlinePlayer>();
            Invoke("enableInteractRacks", 2f);
        }

        public void enableInteractRacks()
        {
            rackManager.setInteractableRacks(true);
        }

        public void disableInteractRacks()
        {
            rackManager.setInteractableRacks(false);
        }

        /// <summary>
        /// Registers this mediator with the rack manager as the click listener for one specific
        /// rack.
        /// </summary>
        internal void setSingleRackClickListener(IRackObject _rackObject)
        {
            rackManager.setSingleRackClickListener(this, _rackObject);
        }

        /// <summary>
        /// Adds one item to the carried box. A box with commodity id -1 takes its id from a held
        /// digit key instead, and nothing happens if no digit is held.
        /// </summary>
        private void fillBox()
        {
            Box.BoxObject _boxObject = getBoxObjectOnPlayer();
            if (_boxObject == null)
            {
                return;
            }

            int _idCommodity = _boxObject.getTransient().getCommodityId();
            if (_idCommodity == -1)
            {
                _idCommodity = getIdFromKeyboard();
                if (_idCommodity == -1)
                {
                    return;
                }
            }
            addCommodityToBox(_boxObject, _idCommodity);
        }

        /// <summary>
        /// Chooses the Plant or Fish storage from the commodity type and copies the source item's
        /// quality onto the new sell transient. Nothing is added once the box holds as many sub
        /// items as the storage maximum; with a maximum of 8 and 8 items, the call does nothing.
        /// </summary>
        public void addCommodityToBox(Box.BoxObject _box, Commodity.CommodityTransient _commodityTransient)
        {
            int _idCommodity = _commodityTransient.getPersistentId();
            StorageSell.EStorageSellType _type = databaseCommodity.getCommodityType(_idCommodity) == Commodity.ECommodityType.Plant ? StorageSell.EStorageSellType.Plant : StorageSell.EStorageSellType.Fish;
            var _storage = _box.getSellStorageByType(_type);

            if (_box.getTransient().getSubItems().Count < _storage.getMaxStorageCount())
            {
                List<ITransient> _itemTransient = new List<ITransient>();
                Commodity.CommoditySellTransient _container = databaseCommodity.createTransient<Commodity.CommoditySellTransient>(_idCommodity);
                _container.setCommodityQualityState(_commodityTransient.getQualityState());
                _itemTransient.Add(_container);
                boxManager.cmd_addCommodity(_box.getId(), _itemTransient);
            }
        }

        /// <summary>
        /// Same capacity check as the overload above, but the new item keeps whatever quality
        /// createTransient gives it.
        /// </summary>
        public void addCommodityToBox(Box.BoxObject _box, int _commodityId)
        {
            StorageSell.EStorageSellType _type = databaseCommodity.getCommodityType(_commodityId) == Commodity.ECommodityType.Plant ? StorageSell.EStorageSellType.Plant : StorageSell.EStorageSellType.Fish;
            var _storage = _box.getSellStorageByType(_type);
            if (_box.getTransient().getSubItems().Count < _storage.getMaxStorageCount())
            {
                List<ITransient> _itemTransient = new List<ITransient>();
                Commodity.CommoditySellTransient _container = databaseCommodity.createTransient<Commodity.CommoditySellTransient>(_commodityId);
                _itemTransient.Add(_container);
                boxManager.cmd_addCommodity(_box.getId(), _itemTransient);
            }
        }

        /// <summary>
        /// The end point is chosen in this order: the given target's position; otherwise the
        /// sphere-cast hit point; otherwise 1.5 units in front of the player. The box then flies
        /// there and finishes in its completion callback.
        /// </summary>
        private void putBox(Transform _transformTarget = null)
        {
            Box.BoxObject _boxObject;
            if (player == null || player.getCharacter() == null)
            {
                return;
            }
            GameObject _carriedItem = player.getCharacter().getCarryingEquipment();
            if (_carriedItem == null)
            {
                return;
            }
            // A carried item without a BoxObject component makes the call do nothing.
            if (_carriedItem != null && _carriedItem.TryGetComponent(out _boxObject))
            {
                _boxObject.setMoving(true);
                isPutingBox = true;
                // Detached from the character before the flight, so the box moves in world space
                // instead of following the player.
                _boxObject.transform.SetParent(null);
                player.getCharacter().resetCarrying();
                // Default end point: a player at the origin facing +Z gives (0, 0, 1.5).
                Vector3 _endPoint = player.getTransform().position + player.getTransform().forward * 1.5f;
                if (_transformTarget == null)
                {
                    RaycastHit _hit;
                    if (isHitObject(out _hit))
                    {
                        _endPoint = _hit.point;
                    }
                }
                else
                {
                    _endPoint = _transformTarget.position;
                }
                // The box ends up facing the same way as the player.
                Quaternion _endRotation = player.getTransform().rotation;
                DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, "Sounds/SFX/SFX_Drip_Low", 1f);
                ObjectCurveMover.curveMovement(_boxObject.transform, _endPoint, _endRotation, 0.5f, 0.35f, delegate ()
                {
                    _boxObject.setColliderEnabled(true);
                    // Raised while the box still has its owner: the listeners act only for the
                    // local player's box, and on a host the owner is cleared at once below.
                    OnPutBox?.Invoke(_boxObject);
                    // An empty box that is not a container is removed from the world when it is
                    // put down. A container, even an empty one, or any box that still holds items
                    // is released and its new pose is written back to its transient.
                    bool _isNoCommodity = _boxObject.getCommodityCount() <= 0;
                    bool _isContainer = _boxObject.getBoxType() == Box.Data.EBoxType.Container;

                    if (_isNoCommodity && !_isContainer)
                    {
                        boxManager.cmd_removeBox(_boxObject.getId());
                    }
                    else
                    {
                        _boxObject.cmdSetOwner(null);
                        boxManager.cmd_updatePositionRotationBoxTransient(_boxObject.getId(), _boxObject.transform.position, _boxObject.transform.rotation);
                    }

                    // Runs after the server calls above. It clears the put flag, re-enables racks
                    // and removes the carry legend, plus the harvest legend when the box is a
                    // harvest box.
                    _boxObject.setMoving(false);
                    isPutingBox = false;
                    enableInteractRacks();
                    GlobalLegendView.getInstance().removeLegendText(LegendCreator.getLegendModeBox());
                    if (_boxObject.getTransient().getBoxType() == Box.Data.EBoxType.Harvest)
                    {
                        GlobalLegendView.getInstance().removeLegendText(LegendCreator.getLegendCollectPlantToHarvest());
                    }
                });
            }
        }

        /// <summary>
        /// Casts a sphere of radius 0.05 along the main camera's forward direction, up to 5 units.
        /// It needs a camera tagged MainCamera, because Camera.main is null otherwise.
        /// </summary>
        private bool isHitObject(out RaycastHit _hit)
        {
            Transform _mainCamTransform = Camera.main.transform;
            return Physics.SphereCast(_mainCamTransform.transform.position, 0.05f, _mainCamTransform.transform.forward, out _hit, 5f);
        }

        /// <summary>
        /// Spawns at boxDeployPoint. If the manager then raises OnBoxDeployed for this harvest box
        /// with the local player as caller, BoxManager_onBoxDeployed picks it up.
        /// </summary>
        public void deployHarvestBox(int _boxId, int _commodityId, Commodity.ECommodityType _commodityType, NetworkIdentity _caller)
        {
            Transform _transformDeploy = boxDeployPoint;
            boxManager.cmd_deployHarvestBox(_transformDeploy.position, _boxId, _commodityId, _commodityType, _caller);
        }

        /// <summary>
        /// Relies on Digit1 to Digit9 being consecutive in the Key enum. It returns 1 to 9 for the
        /// first held key in that order, so Digit3 gives 3, and the lower digit wins when several
        /// are held. It returns -1 when none is held.
        /// </summary>
        private int getIdFromKeyboard()
        {
            for (int i = (int)Key.Digit1; i <= (int)Key.Digit9; i++)
            {
                if (Keyboard.current[(Key)i].isPressed)
                {
                    return i - (int)Key.Digit1 + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Alt2 on a container box starts a sale, and Alt2 on any other box type does nothing.
        /// Every other interaction type picks the box up.
        /// </summary>
        public void onBoxObjectClicked(Box.IBoxObject _boxObject, EInteractionType _interactionType)
        {
            if (!isCanTakeBox(_boxObject))
            {
                return;
            }

            if (_interactionType == EInteractionType.Alt2)
            {
                if (_boxObject.getBoxType() == Box.Data.EBoxType.Container)
                {
                    handleSellBox(_boxObject);
                }
            }
            else
            {
                clickBox(_boxObject);
            }
        }

        /// <summary>
        /// Only an empty box can be sold. Confirming sells it at the databaseRack base price for
        /// its key; cancelling releases the box's owner.
        /// </summary>
        private void handleSellBox(Box.IBoxObject _boxObject)
        {
            if (_boxObject.getCommodityCount() > 0)
            {
                string _messageWarning = "Move all commodities from the box to shelf before selling it.".translate();
                NotificationView.getInstance().showNotification(_messageWarning);
                return;
            }

            string _keyBox = _boxObject.getKey();
            int _price = databaseRack.getBasePriceByKey(_keyBox);
            string _nameBox = databaseRack.getNameByKey(_keyBox).translate();

            string _titleSale = "Sell Box Storage".translate();
            // The placeholders are replaced after translation, so translated text must keep the
            // {NAME} and {PRICE} tokens.
            string _climbBoxSale = "Are you sure you want to sell {NAME} for {PRICE}?".translate().Replace("{NAME}", _nameBox).Replace("{PRICE}", _price.getFormattedMoney());
            GlobalConfirmationView.getInstance().showConfirmation(_titleSale, _climbBoxSale, delegate
            {
                onSuccessSellBox(_boxObject, _price);
            }, delegate
            {
                _boxObject.cmdSetOwner(null);
            });
        }

        /// <summary>
        /// Adds the price to this client's player money, removes the box through server_removeBox
        /// and records the sale in the daily report.
        /// </summary>
        private void onSuccessSellBox(Box.IBoxObject _boxObject, int _price)
        {
            Seed.Player.toHFS().updateMoney(_price);
            DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, "Sounds/SFX/SFX_ChaChingMoney", 1f);
            boxManager.server_removeBox(_boxObject.getId());
            DailyReportManager.getInstance().addBoxSellToday(_price);
        }

        /// <summary>
        /// Refuses while the box is animating, the player is mid-take, or a put-down is in
        /// progress. It also refuses any box that already has an owner, showing the employee notice
        /// only when the owner is someone else. Carrying a different box is allowed, because
        /// clickBox swaps the two.
        /// </summary>
        private bool isCanTakeBox(Box.IBoxObject _boxObject)
        {
            if (_boxObject.isMoving() || player.isTakingBox() || isPutingBox)
            {
                return false;
            }

            if (_boxObject.isOwnerExist())
            {
                if (_boxObject.getOwner() != Seed.NetworkManager.getLocalPlayer())
                {
                    NotificationView.getInstance().showNotification("This box is currently being processed by your employee.".translate());
                }
                return false;
            }

            if (isPlayerCarryingAnotherObject())
            {
                string _message = "You are carrying an item of a different type. Please put down the item first.".translate();
                NotificationView.getInstance().showNotification(_message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when something is carried and it has no BoxObject component. It needs both
        /// player and its character to be set.
        /// </summary>
        private bool isPlayerCarryingAnotherObject()
        {
            GameObject _carriedItem = player.getCharacter().getCarryingEquipment();
            bool _isCarrying = _carriedItem != null;
            return _isCarrying && !_carriedItem.TryGetComponent(out Box.BoxObject _);
        }

        /// <summary>
        /// Claims the box before anything else. With a container in hand, clicking a harvest box
        /// only releases the claim, because collecting is done through the hold events. Otherwise
        /// any carried box is put down at the clicked box's position before the clicked box is
        /// taken.
        /// </summary>
        private void clickBox(Box.IBoxObject _boxObject)
        {
            NetworkIdentity _networkPlayer = Seed.NetworkManager.getLocalPlayer();
            _boxObject.cmdSetOwner(_networkPlayer);
            Box.BoxObject _boxObjectOnPlayer = getBoxObjectOnPlayer();
            if (_boxObjectOnPlayer != null)
            {
                if (_boxObjectOnPlayer.getBoxType() == Box.Data.EBoxType.Container && _boxObject.getBoxType() == Box.Data.EBoxType.Harvest)
                {
                    _boxObject.cmdSetOwner(null);
                    return;
                }
                putBox(_boxObject.getTransform());
            }
            takeBox(_boxObject);
        }

        /// <summary>
        /// Stops and releases the clicked box if nothing is carried, the commodity does not match,
        /// or the container has no room. Otherwise it asks the manager for matching harvest boxes
        /// up to the remaining capacity, claims each one, and starts the transfer coroutine.
        /// </summary>
        public void collectBoxesWithSameCommodity(Box.IBoxObject _boxObject)
        {
            Box.BoxObject _boxObjectOnPlayer = getBoxObjectOnPlayer();
            NetworkIdentity _networkPlayer = Seed.NetworkManager.getLocalPlayer();
            if (_boxObjectOnPlayer == null || _networkPlayer == null)
            {
                return;
            }

            if (!isCanTransferBoxCommodity(_boxObjectOnPlayer, _boxObject))
            {
                _boxObject.cmdSetOwner(null);
                return;
            }

            Box.Data.BoxTransient _boxTransient = _boxObject.getTransient();
            Commodity.ECommodityType _commodityType = _boxTransient.getCommodityType();
            int _remainingCapacity = _boxObjectOnPlayer.getRemainingCapacity(_commodityType);
            if (_remainingCapacity <= 0)
            {
                NotificationView.getInstance().showNotification("Your container box is full.".translate());
                _boxObject.cmdSetOwner(null);
                return;
            }

            List<Box.IBoxObject> _boxObjects = boxManager.getHarvestBoxesByCommodity(_boxTransient.getCommodityId(), _boxTransient.getCarryingQualityState(), _remainingCapacity, _boxObject);
            foreach (Box.IBoxObject _item in _boxObjects)
            {
                _item.cmdSetOwner(_networkPlayer);
            }
            StartCoroutine(transferBoxesToContainer(_boxObjectOnPlayer, _boxObjects, _remainingCapacity));
        }

        /// <summary>
        /// A carried box with id -1 accepts any id, and quality None accepts any quality; otherwise
        /// both must match. For example, carried id 4 with quality None accepts a box with id 4 of
        /// any quality, but refuses id 5.
        /// </summary>
        private bool isCanTransferBoxCommodity(Box.IBoxObject _carriedBoxObject, Box.IBoxObject _boxObject)
        {
            Box.Data.BoxTransient _carriedBoxTransient = _carriedBoxObject.getTransient();
            Box.Data.BoxTransient _boxTransient = _boxObject.getTransient();
            int _carriedCommodityId = _carriedBoxTransient.getCommodityId();
            Commodity.ECommodityQualityState _carriedCommodityQualityState = _carriedBoxTransient.getCarryingQualityState();
            int _commodityId = _boxTransient.getCommodityId();
            Commodity.ECommodityQualityState _commodityQualityState = _boxTransient.getCarryingQualityState();

            bool _isNotHasCommodityId = _carriedCommodityId != -1 && _carriedCommodityId != _commodityId;
            bool _isNotHasQualityState = _carriedCommodityQualityState != Commodity.ECommodityQualityState.None && _carriedCommodityQualityState != _commodityQualityState;
            bool _isDifferentCommodity = _isNotHasCommodityId || _isNotHasQualityState;
            if (_isDifferentCommodity)
            {
                NotificationView.getInstance().showNotification("Cannot mix commodity type or quality to one box!".translate());
            }
            return !_isDifferentCommodity;
        }

        /// <summary>
        /// Disables the collider and marks the box as moving before the flight. The target is 1
        /// unit above and 0.3 units in front of the player. On arrival the box is attached to the
        /// carry point, racks are enabled, and the delayed finish starts.
        /// </summary>
        private void takeBox(Box.IBoxObject _boxObject)
        {
            _boxObject.setColliderEnabled(false);
            _boxObject.setMoving(true);
            player.setTakingBox(true);
            Transform _transformTarget = _boxObject.getTransform();
            Transform _playerCharTransform = player.getTransform();
            Vector3 _endPosition = _playerCharTransform.position + Vector3.up * 1f + _playerCharTransform.transform.forward * 0.3f;
            DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, "Sounds/SFX/SFX_Drip_Low", 1f);
            ObjectCurveMover.curveMovement(_transformTarget, _endPosition, 0.5f, 0.3f, delegate
            {
                repositionBoxObject(_boxObject);
                enableInteractRacks();
                StartCoroutine(delayTakingBox(_boxObject));
            });
        }

        /// <summary>
        /// Holds the TransferBoxCommodity player state and the taking flag for the whole batch.
        /// Each box flies toward the player 0.2 seconds after the previous one, and its share of
        /// the capacity is fixed before its flight starts.
        /// </summary>
        private IEnumerator transferBoxesToContainer(Box.IBoxObject _containerBox, List<Box.IBoxObject> _boxObjects, int _remainingCapacity)
        {
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.TransferBoxCommodity);
            int _loopCount = _boxObjects.Count;
            int _itemLoop = 0;
            player.setTakingBox(true);
            foreach (Box.IBoxObject _boxObject in _boxObjects)
            {
                _boxObject.setColliderEnabled(false);
                _boxObject.setMoving(true);
                Transform _transformTarget = _boxObject.getTransform();
                Transform _playerCharTransform = player.getTransform();
                Vector3 _endPosition = _playerCharTransform.position + Vector3.up * 1f + _playerCharTransform.transform.forward * 0.3f;
                DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, "Sounds/SFX/SFX_Drip_Low", 1f);

                int _boxObjectCommodityCount = _boxObject.getCommodityCount();
                int _transferredCapacity;
                // Each box gets the smaller of its item count and the capacity left. With 10 free
                // and boxes of 4 and 8 items, the first gives 4 (6 left) and the second gives 6 (0
                // left).
                if (_remainingCapacity > _boxObjectCommodityCount)
                {
                    _transferredCapacity = _boxObjectCommodityCount;
                }
                else
                {
                    _transferredCapacity = _remainingCapacity;
                }
                // Computed before the animation, so each completion callback captures its own
                // amount.
                _remainingCapacity -= _transferredCapacity;

                ObjectCurveMover.curveMovement(_transformTarget, _endPosition, 0.5f, 0.3f, delegate
                {
                    transferCommodityToContainer(_containerBox, _boxObject, _transferredCapacity);
                    _itemLoop++;
                });
                float _durationRepeat = 0.2f;
                yield return new WaitForSeconds(_durationRepeat);
            }
            // Each completion callback increments _itemLoop. The state is cleared and OnTakeBox
            // raised only after every box's callback has run.
            yield return new WaitUntil(() => _itemLoop >= _loopCount);
            OnTakeBox?.Invoke(_containerBox);
            player.setTakingBox(false);
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
        }

        /// <summary>
        /// Takes the first N items in list order, adds them to the container and removes them from
        /// the source. A source with no more than N items is deleted; otherwise it flies back to
        /// the pose stored in its transient and is released.
        /// </summary>
        private void transferCommodityToContainer(Box.IBoxObject _containerBox, Box.IBoxObject _boxObject, int _transferredCapacity)
        {
            List<ITransient> _itemTransients = _boxObject.getCommodities();
            int _itemCount = _itemTransients.Count;
            List<ITransient> _itemTransientsTransferred = _itemTransients.Take(_transferredCapacity).ToList();
            boxManager.server_addCommodity(_containerBox.getId(), _itemTransientsTransferred);
            boxManager.server_removeCommodity(_boxObject.getId(), _itemTransientsTransferred);

            if (_itemCount <= _transferredCapacity)
            {
                boxManager.server_removeBox(_boxObject.getId());
                return;
            }

            Transform _transformTarget = _boxObject.getTransform();
            Box.Data.BoxTransient _boxTransient = _boxObject.getTransient();
            Vector3 _endPosition = _boxTransient.getPosition();
            Quaternion _endRotation = _boxTransient.getRotation();
            ObjectCurveMover.curveMovement(_transformTarget, _endPosition, _endRotation, 0.5f, 0.75f, delegate
            {
                _boxObject.cmdSetOwner(null);
                _boxObject.setColliderEnabled(true);
                _boxObject.setMoving(false);
            });
        }

        /// <summary>
        /// After 0.2 seconds in the hands, the moving and taking flags are cleared, OnTakeBox is
        /// raised and the carry legends are added.
        /// </summary>
        private IEnumerator delayTakingBox(Box.IBoxObject _boxObject)
        {
            float _delayTime = 0.2f;
            yield return new WaitForSeconds(_delayTime);
            _boxObject.setMoving(false);
            player.setTakingBox(false);
            OnTakeBox?.Invoke(_boxObject);
            GlobalLegendView.getInstance().addLegendText(LegendCreator.getLegendModeBox());
            if (_boxObject.getTransient().getBoxType() == Box.Data.EBoxType.Harvest)
            {
                GlobalLegendView.getInstance().addLegendText(LegendCreator.getLegendCollectPlantToHarvest(), true);
            }
        }

        /// <summary>
        /// Attaches the box through the character. It then spawns the persistent's carry-point
        /// prefab under the carry point, copies that instance's local pose onto the box and
        /// destroys it, so the prefab only supplies the hold offset.
        /// </summary>
        private void repositionBoxObject(Box.IBoxObject _boxObject)
        {
            Transform _transformTarget = _boxObject.getTransform();
            Box.Data.BoxPersistent _boxPersistent = boxManager.getBoxPersistentById(_boxObject.getTransient().getPersistentId());
            EEquipmentPoint _carryPoint = _boxPersistent.getHandCarryPoint();
            EAnimationParameter _characterAnimation = _boxPersistent.getCarryAnimation();
            GameObject _characterPointPrefab = _boxPersistent.getPrefabCarryPoint();

            player.getCharacter().carryingObject(_boxObject.getGameObject(), _carryPoint, _characterAnimation, false);
            Transform _characterCarryPoint = player.getCharacter().getCharacterPointTransform(_carryPoint);
            GameObject _objectToCopy = UnityEngine.Object.Instantiate(_characterPointPrefab, _characterCarryPoint);
            _transformTarget.localPosition = _objectToCopy.transform.localPosition;
            _transformTarget.localRotation = _objectToCopy.transform.localRotation;
            UnityEngine.Object.Destroy(_objectToCopy);
        }

        /// <summary>
        /// Uses Unity's object truth test, so destroyed objects also count as absent.
        /// </summary>
        private Box.BoxObject getBoxObjectOnPlayer()
        {
            if (!player)
            {
                return null;
            }

            GameObject _carriedObject = player.getCharacter().getCarryingEquipment();
            if (!_carriedObject)
            {
                return null;
            }

            return _carriedObject.GetComponent<Box.BoxObject>();
        }

        /// <summary>
        /// Relies on UnityEngine.Object's implicit bool conversion: true only for a live BoxObject.
        /// </summary>
        internal bool isHasBoxObjectOnPlayer()
        {
            return getBoxObjectOnPlayer();
        }

        /// <summary>
        /// Only RackObject instances are handled. Main and Alt unload the carried box onto the
        /// shelf, Alt2 sells the shelf, and other interaction types are ignored.
        /// </summary>
        public void onRackObjectClicked(IRackObject _rackObject, EInteractionType _interactionType)
        {
            RackObject _rack = _rackObject as RackObject;
            if (_rack == null)
            {
                return;
            }

            if (_interactionType == EInteractionType.Main || _interactionType == EInteractionType.Alt)
            {
                handleTransferCommodityFromBox(_rack);
            }
            else if (_interactionType == EInteractionType.Alt2)
            {
                handleSellRack(_rack);
            }
        }

        /// <summary>
        /// The checks run in order: a box is carried, it is a harvest or container box, it is not
        /// empty (id -1), the shelf type matches, the shelf is empty or holds the same id, and its
        /// quality is None or matches. The first failing check shows its message and stops.
        /// </summary>
        private void handleTransferCommodityFromBox(RackObject _rack)
        {
            Box.BoxObject _box = getBoxObjectOnPlayer();
            if (_box == null)
            {
                return;
            }

            Box.Data.EBoxType _boxType = _box.getTransient().getBoxType();
            if (_boxType != Box.Data.EBoxType.Harvest && _boxType != Box.Data.EBoxType.Container)
            {
                NotificationView.getInstance().showNotification("You can only place harvested commodities on the shelf.".translate());
                return;
            }

            int _commodityIdOnRack = _rack.getTransient().getCommodityId();
            int _commodityIdOnBox = _box.getTransient().getCommodityId();

            if (_commodityIdOnBox == -1)
            {
                NotificationView.getInstance().showNotification("Your box is already empty.".translate());
                return;
            }

            Commodity.ECommodityType _commodityTypeOnRack = _rack.getTransient().getCommodityType();
            Commodity.ECommodityType _commodityTypeOnBox = databaseCommodity.getCommodityType(_commodityIdOnBox);
            if (_commodityTypeOnRack != _commodityTypeOnBox)
            {
                NotificationView.getInstance().showNotification("Put the commodity on the correct shelf type.".translate());
                return;
            }


            if (_commodityIdOnRack != -1 && _commodityIdOnRack != _commodityIdOnBox)
            {
                NotificationView.getInstance().showNotification("One shelf for one type of commodity only.".translate());
                return;
            }
            if (_rack.getTransient().getCommodityQualityState() != Commodity.ECommodityQualityState.None && _rack.getTransient().getCommodityQualityState() != _box.getTransient().getCarryingQualityState())
            {
                NotificationView.getInstance().showNotification("Cannot put different quality of commodity in the same shelf.".translate());
                return;
            }

            StartCoroutine(transferBoxItemToRackItem(_box, _rack, _commodityTypeOnRack));
        }

        /// <summary>
        /// Only a shelf with no sub items and a persistent record can be sold. Cancelling the
        /// confirmation changes nothing.
        /// </summary>
        private void handleSellRack(RackObject _rack)
        {
            if (_rack.getTransient().getSubItems().Count != 0)
            {
                string _messageWarning = "Sell all commodities on the shelf before selling it.".translate();
                NotificationView.getInstance().showNotification(_messageWarning);
                return;
            }

            Rack.Data.RackPersistent _rackPersistent = _rack.getPersistent();
            if (!_rackPersistent)
            {
                return;
            }

            int _price = databaseRack.getBasePrice(_rackPersistent.getId());
            string _nameShelf = databaseRack.getName(_rackPersistent.getId()).translate();

            string _titleSale = "Sell Shelf".translate();
            string _climbBoxSale = "Are you sure you want to sell {NAME} for {PRICE}?".translate().Replace("{NAME}", _nameShelf).Replace("{PRICE}", _price.getFormattedMoney());
            GlobalConfirmationView.getInstance().showConfirmation(_titleSale, _climbBoxSale, delegate
            {
                onSuccessSellRack(_rack, _price);
            }, delegate
            {

            });
        }

        /// <summary>
        /// Pays the player, deletes the shelf through rackManager and records the sale in the daily
        /// report.
        /// </summary>
        private void onSuccessSellRack(RackObject _rack, int _price)
        {
            Seed.Player.toHFS().updateMoney(_price);
            DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, "Sounds/SFX/SFX_ChaChingMoney", 1f);
            rackManager.server_deleteRack(_rack);
            DailyReportManager.getInstance().addRackSellToday(_price);
        }

        /// <summary>
        /// Pairs storage objects from last to first with the storage's containers in order, flying
        /// one item every 0.2 seconds until either runs out. With 5 items and 3 containers, items
        /// 4, 3 and 2 go to containers 0, 1 and 2.
        /// </summary>
        private IEnumerator transferBoxItemToRackItem(Box.IBoxObject _boxObject, IRackObject _rackObject, Commodity.ECommodityType _commodityType)
        {
            if (_rackObject.getSellStorage().getContainer() == null)
            {
                showNotificationRackIsFull();
                yield break;
            }
            List<GameObject> _storageObject = getBoxStorageByCommodity(_boxObject, _commodityType);
            List<Transform> _emptyContainers = _rackObject.getSellStorage().getContainers();
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.TransferBoxCommodity);
            int _indexContainer = 0;
            bool _emptyContainerExists = true;
            // Keeps going while items remain and unused containers remain.
            for (int i = _storageObject.Count - 1; i >= 0 & _emptyContainerExists; i--)
            {
                Transform _storageContainer = _emptyContainers[_indexContainer++];
                GameObject _commodity = _storageObject[i];
                // Makes sure the object is active while it flies.
                _commodity.SetActive(true);
                var _moverConfig = getBoxToRackMoverConfig(_storageContainer, _commodity);

                // The rotation flags come from the box's first sub item.
                bool3 _randomRotationBool = getChildRandomRotation(_boxObject);
                Quaternion _childRotation = getChildRotation(_moverConfig.getEndRotation(), _randomRotationBool);
                Action<float> action = getOnCurveMoverUpdateAction(_commodityType, _commodity, _childRotation, Vector3.one);

                playSoundPutCommodity(_commodityType);

                ObjectCurveMover.curveMovement(_commodity.transform, _moverConfig, onBoxToRackMoverCompleted(_boxObject, _rackObject, _childRotation), action);
                float _durationRepeat = 0.2f;
                yield return new WaitForSeconds(_durationRepeat);
                // Checked after the wait, so the loop stops once every container has received an
                // item.
                if (_indexContainer >= _emptyContainers.Count)
                {
                    _emptyContainerExists = false;
                }
            }
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
        }

        private void showNotificationRackIsFull()
        {
            string _messageWarning = "Shelf is full.".translate();
            NotificationView.getInstance().showNotification(_messageWarning);
            Debug.Log("ShelfContainer: null");
        }

        /// <summary>
        /// Plant maps to Plant storage; every other commodity type maps to Fish storage.
        /// </summary>
        private List<GameObject> getBoxStorageByCommodity(Box.IBoxObject _boxObject, Commodity.ECommodityType _commodityType)
        {
            EStorageSellType _type = _commodityType == Commodity.ECommodityType.Plant ? EStorageSellType.Plant : EStorageSellType.Fish;
            return _boxObject.getSellStorageByType(_type).getStorageObjects();
        }

        /// <summary>
        /// Returns the first sub item's rotation flags, or all false when the box is empty or that
        /// item is not a sell transient.
        /// </summary>
        private bool3 getChildRandomRotation(Box.IBoxObject _boxObject)
        {
            List<ITransient> _itemTransients = _boxObject.getTransient().getSubItems();
            bool3 _childRandomRotation = new bool3(false, false, false);
            if (_itemTransients.Count > 0)
            {
                if (_itemTransients[0] is Commodity.ICommoditySellTransient _itemTransient)
                {
                    _childRandomRotation = _itemTransient.getRandomRotationBool();
                }
            }
            return _childRandomRotation;
        }

        /// <summary>
        /// Keeps the base Euler angle on unflagged axes and picks 0 to 360 degrees on flagged ones.
        /// With base (0, 90, 0) and only y flagged, y becomes random while x and z stay 0.
        /// </summary>
        private Quaternion getChildRotation(Quaternion _rotation, bool3 _randomRotationBool)
        {
            Vector3 _tempEuler = _rotation.eulerAngles;
            if (_randomRotationBool.x)
            {
                _tempEuler.x = UnityEngine.Random.Range(0f, 360f);
            }
            if (_randomRotationBool.y)
            {
                _tempEuler.y = UnityEngine.Random.Range(0f, 360f);
            }
            if (_randomRotationBool.z)
            {
                _tempEuler.z = UnityEngine.Random.Range(0f, 360f);
            }
            return Quaternion.Euler(_tempEuler);
        }

        /// <summary>
        /// Plants animate their first child and fish animate the root; an object with no children
        /// gets a null action. The target scale is divided by the start lossy scale per axis, so a
        /// lossy scale of 2 and a target of one give a local target of 0.5.
        /// </summary>
        private Action<float> getOnCurveMoverUpdateAction(Commodity.ECommodityType _commodityType, GameObject _commodity, Quaternion _targetRotation, Vector3 _targetScale)
        {
            Action<float> _action = null;
            if (_commodity.transform.childCount == 0)
            {
                return _action;
            }

            //For Fish It's Using Object's Root, But For Plant Using Child.
            Transform _commodityChild = _commodityType == Commodity.ECommodityType.Plant ? _commodity.transform.GetChild(0) : _commodity.transform;
            if (_commodityChild == null)
            {
                return _action;
            }

            Quaternion _startRotation = _commodityChild.rotation;
            Vector3 _startScale = _commodityChild.lossyScale;
            _targetScale = new Vector3(_targetScale.x / _startScale.x, _targetScale.y / _startScale.y, _targetScale.z / _startScale.z);
            _action = delegate (float _easedTime)
            {
                // Skips the step if the object was destroyed during the flight.
                if (_commodityChild == null || _commodityChild.transform == null)
                {
                    return;
                }
                _commodityChild.transform.rotation = Quaternion.Lerp(_startRotation, _targetRotation, _easedTime);
                _commodityChild.transform.localScale = Vector3.Lerp(_startScale, _targetScale, _easedTime);
            };
            return _action;
        }

        /// <summary>
        /// Runs once per item when it lands. It asks the server to move one item from the box to
        /// the rack, raises OnCommodityDeployedToRack and sends the tracker event.
        /// </summary>
        private Action onBoxToRackMoverCompleted(Box.IBoxObject _boxObject, IRackObject _rackObject, Quaternion _childRotation)
        {
            return delegate
            {
                Box.Data.BoxTransient _boxTransient = _boxObject.getTransient();
                Rack.Data.RackTransient _rackTransient = _rackObject.getTransient();

                Commodity.ECommodityType _commodityType = _boxTransient.getCommodityType();
                int _commodityPersistentId = _boxTransient.getCommodityId();
                databaseCommodity.getCommodityType(_commodityPersistentId);
                int _boxId = _boxTransient.getId();
                int _rackId = _rackTransient.getId();

                // The server moves the box's last stored item, which matches the last-to-first
                // order used when choosing objects to fly.
                cmd_TransferBoxToRack(_boxObject.getTransient().getId(), _rackObject.getTransient().getId(), _childRotation);
                OnCommodityDeployedToRack?.Invoke(_commodityPersistentId, _rackObject);
                sendTrackerPutBoxToRack(_commodityPersistentId, _commodityType, _boxId, _rackId);
            };
        }

        /// <summary>
        /// Plants and fish each play their own sound; other commodity types play nothing.
        /// </summary>
        private void playSoundPutCommodity(Commodity.ECommodityType _eCommodityType)
        {
            string _soundPath = "";
            if (_eCommodityType == Commodity.ECommodityType.Plant)
            {
                _soundPath = "Sounds/SFX/SFX_Drip_Low";
            }
            else if (_eCommodityType == Commodity.ECommodityType.Fish)
            {
                _soundPath = "Sounds/SFX/StorageFishPut";
            }

            if (_soundPath != "")
            {
                DDOLSingleton<SoundManager>.getInstance().playOneShot(SoundCategory.SFX, _soundPath, 1f);
            }
        }

        /// <summary>
        /// Sends a JSON body with commodity id, type, box id and rack id under a plant or fish
        /// event; other types send nothing.
        /// </summary>
        private void sendTrackerPutBoxToRack(int _commodityPersistentId, Commodity.ECommodityType _commodityType, int _boxId, int _rackId)
        {
            JObject _requestBody = JObject.FromObject(new { commodityPersistentId = _commodityPersistentId, commodityType = _commodityType, boxId = _boxId, rackId = _rackId });

            if (_commodityType == Commodity.ECommodityType.Plant)
            {
                Seed.Tracker.track(EEventTracker.PUT_PLANT_ON_RACK, _requestBody);
                return;
            }
            if (_commodityType == Commodity.ECommodityType.Fish)
            {
                Seed.Tracker.track(EEventTracker.PUT_FISH_ON_RACK, _requestBody);
                return;
            }
        }

        /// <summary>
        /// Moves the box's last item to the rack on the server. Plants take the client's child
        /// rotation, while fish keep theirs. An empty box, or a last item that is not a sell
        /// transient, leaves both sides unchanged.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmd_TransferBoxToRack(int _boxId, int _rackId, Quaternion _childRotation)
        {
            List<ITransient> _itemTransients = boxManager.server_getBoxCommodities(_boxId);
            int _itemCount = _itemTransients.Count;
            if (_itemCount > 0)
            {
                if (_itemTransients[_itemCount - 1] is Commodity.ICommoditySellTransient _transient)
                {
                    if (_transient.getType() == Commodity.ECommodityType.Plant)
                    {
                        _transient.setChildRotation(_childRotation);
                    }

                    List<ITransient> _itemTransientsTransferred = new List<ITransient>() { _transient };
                    rackManager.server_AddCommodity(_rackId, _itemTransientsTransferred);
                    boxManager.server_removeCommodity(_boxId, _itemTransientsTransferred);
                }
            }
        }

        /// <summary>
        /// Flies the commodity from its current pose to the rack container's position and rotation.
        /// </summary>
        private ObjectCurveMoverConfig getBoxToRackMoverConfig(Transform _rackContainer, GameObject _commodity)
        {
            return new ObjectCurveMoverConfig(
                _commodity.transform.position,
                _rackContainer.transform.position,
                _commodity.transform.rotation,
                _rackContainer.transform.rotation,
                0.5f,
                0.75f);
        }

        public BoxManager getBoxManager()
        {
            return boxManager;
        }

        /// <summary>
        /// Server command any client may call; it spawns a container box at the given pose.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_deployContainerBox(Vector3 _position, Quaternion _rotation, int _persistentId)
        {
            boxManager.server_deployContainerBox(_position, _rotation, _persistentId);
        }

        /// <summary>
        /// Acts only for Main or Alt with a container in hand aimed at a harvest box. The box is
        /// claimed before the commodity and capacity checks and released if either fails. Only then
        /// is the hold start forwarded.
        /// </summary>
        public void onStartHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            if (_interactionType != EInteractionType.Main && _interactionType != EInteractionType.Alt)
            {
                return;
            }

            BoxObject _boxObjectOnPlayer = getBoxObjectOnPlayer();
            Box.Data.EBoxType _boxTypeOnPlayer = _boxObjectOnPlayer != null ? _boxObjectOnPlayer.getBoxType() : Box.Data.EBoxType.None;
            Box.Data.EBoxType _boxType = _boxObject != null ? _boxObject.getBoxType() : Box.Data.EBoxType.None;

            bool _isCanCollectBox = _boxTypeOnPlayer == Box.Data.EBoxType.Container && _boxType == Box.Data.EBoxType.Harvest;
            if (!_isCanCollectBox)
            {
                return;
            }

            if (!isCanTakeBox(_boxObject))
            {
                return;
            }

            NetworkIdentity _networkPlayer = Seed.NetworkManager.getLocalPlayer();
            _boxObject.cmdSetOwner(_networkPlayer);
            if (!isCanTransferBoxCommodity(_boxObjectOnPlayer, _boxObject))
            {
                _boxObject.cmdSetOwner(null);
                return;
            }
            Commodity.ECommodityType _commodityType = _boxObject.getTransient().getCommodityType();
            int _remainingCapacity = _boxObjectOnPlayer.getRemainingCapacity(_commodityType);
            if (_remainingCapacity <= 0)
            {
                NotificationView.getInstance().showNotification("Your container box is full.".translate());
                _boxObject.cmdSetOwner(null);
                return;
            }

            if (boxObjectHoldListener != null)
            {
                boxObjectHoldListener.onStartHoldBoxObject(_boxObject, _interactionType);
            }
        }

        /// <summary>
        /// Forwards hold progress for Main and Alt only.
        /// </summary>
        public void onUpdateHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (_interactionType != EInteractionType.Main && _interactionType != EInteractionType.Alt)
            {
                return;
            }

            if (boxObjectHoldListener != null)
            {
                boxObjectHoldListener.onUpdateHoldBoxObject(_boxObject, _interactionType, _normalizedPercentage);
            }
        }

        /// <summary>
        /// Adds no checks of its own beyond the interaction filter; it only forwards.
        /// </summary>
        public void onPerformHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            if (_interactionType != EInteractionType.Main && _interactionType != EInteractionType.Alt)
            {
                return;
            }

            if (boxObjectHoldListener != null)
            {
                boxObjectHoldListener.onPerformHoldBoxObject(_boxObject, _interactionType);
            }
        }

        /// <summary>
        /// Releases the box only when the local player owns it, so a claim made in
        /// onStartHoldBoxObject is freed and another player's claim is left alone.
        /// </summary>
        public void onCancelHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            if (_interactionType != EInteractionType.Main && _interactionType != EInteractionType.Alt)
            {
                return;
            }
            if (_boxObject.getOwner() == Seed.NetworkManager.getLocalPlayer())
            {
                _boxObject.cmdSetOwner(null);
            }

            if (boxObjectHoldListener != null)
            {
                boxObjectHoldListener.onCancelHoldBoxObject(_boxObject, _interactionType);
            }
        }

        /// <summary>
        /// Returns an empty string for null. It returns the hold-to-collect text when a container
        /// is in hand and the focused box is a non-empty harvest box, and the click-to-take text
        /// otherwise.
        /// </summary>
        public string getFocusMessage(Box.IBoxObject _boxObject)
        {
            if (_boxObject == null)
            {
                return "";
            }
            Box.Data.EBoxType _boxType = _boxObject.getBoxType();
            Box.BoxObject _boxObjectInHand = getBoxObjectOnPlayer();
            if (_boxObjectInHand != null)
            {
                Box.Data.EBoxType _boxTypeInHand = _boxObjectInHand.getBoxType();
                if (_boxTypeInHand == Box.Data.EBoxType.Container && _boxType == Box.Data.EBoxType.Harvest && _boxObject.getCommodityCount() > 0)
                {
                    return OverlayInfoCreator.getHoldToCollectBoxes(_boxObject.getTransient());
                }
            }
            return OverlayInfoCreator.getClickToTakeBox(_boxObject.getTransient());
        }
    }
}
