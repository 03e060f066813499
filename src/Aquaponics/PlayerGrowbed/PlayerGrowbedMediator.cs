/*
 * Connects the local player to the aquaponics growbeds. It decides what a click, hold or focus on
 * a growbed, a pot or tank slot, or a plant or fish does, based on what the player carries (a box,
 * a nutrient or nothing), and it also handles buying seed boxes, container boxes and growbeds and
 * selling growbeds. onPlayerStarted does the wiring: it stores the player and its sandbox
 * interaction, and hands the growbed manager the click callbacks and this object as listener, so
 * most methods depend on it having run. Each transfer runs as a coroutine that flies every object
 * along a curve, commits the change in the arrival callback and holds a player state while it
 * runs. Several outcomes go out to registered subscribers and to the event tracker, and purchases
 * and sales change the player's money and the daily report.
 */
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.AquaponicsGrowbed.Storage;
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.ConstructionSystem;
using Aquaponics.CurveMover;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.GrowbedAnalytics;
using Aquaponics.InteractableGrowbed;
using Aquaponics.InteractableSystem;
using Aquaponics.Market;
using Aquaponics.Player;
using Aquaponics.StorageSell;
using Hydroponic.DailyReport;
using RENNOVIA;
using Mirror;
using RENNOVIA.UI.Notification;
using Newtonsoft.Json.Linq;
using Nutrient;
using Nutrient.Mediator;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.ServerRequest.EventTracker;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using QuantumModules.BatchLoads;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using CommodityTransient = Aquaponics.Commodity.CommodityTransient;

namespace Aquaponics.PlayerGrowbed
{
    /// <summary>
    /// Scene component registered in onPlayerStarted as the growbed manager's listener; the public
    /// hold, click, focus and move callbacks further down receive that manager's growbed and
    /// commodity interactions.
    /// </summary>
    public class PlayerGrowbedMediator : QuantumNetworkBehaviour, IGrowbedManagerListener
    {
        #region Events

        /// <summary>
        /// Raised once per commodity in autoHarvestCommodities, with the box and that commodity's
        /// transient, when the commodity is hidden and before its sell prefab starts flying into
        /// the box.
        /// </summary>
        public event Action<BoxObject, CommodityTransient> OnTakeCommodity;

        /// <summary>
        /// Relays the growbed manager's server-side start event. The handler is attached only in
        /// OnStartServer, so this fires only on a server instance.
        /// </summary>
        public event Action<IInteractableGrowbed> OnGrowbedStartServer;

        #endregion

        #region Singleton

        /// <summary>
        /// Cached instance, set by the first component to reach onStart or by the first successful
        /// lookup in getInstance.
        /// </summary>
        private static PlayerGrowbedMediator __instance;

        /// <summary>
        /// Returns the cache, and on first use falls back to a scene-wide search; the result is
        /// null when no such component exists in the scene.
        /// </summary>
        public static PlayerGrowbedMediator getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<PlayerGrowbedMediator>();
            }

            return __instance;
        }

        /// <summary>
        /// Keeps the first instance only; a second component running onStart never replaces an
        /// instance that is already cached.
        /// </summary>
        private static void initSingleton(PlayerGrowbedMediator _instance)
        {
            if (__instance == null)
            {
                __instance = _instance;
            }
        }

        #endregion

        /// <summary>
        /// Provides the nutrient manager whose command lowers the carried nutrient's count by one
        /// per object in deployNutrientToGrowbed.
        /// </summary>
        [SerializeField]
        private NutrientMediator nutrientMediator;

        /// <summary>
        /// Gives access to the box manager (box ids per category, server-side commodity lists and
        /// removal), to box deployment and to the rack interaction toggles.
        /// </summary>
        [SerializeField]
        private BoxToRackMediator boxToRackMediator;

        /// <summary>
        /// Growbed manager that does the actual work: modes, deploy and remove commodity,
        /// ownership, lookups by id, and the server commands for position, deletion and nutrient
        /// effects.
        /// </summary>
        [SerializeField]
        private InteractableGrowbedManager growbedManager;

        [SerializeField]
        private Commodity.DatabaseCommodity databaseCommodity;

        [SerializeField]
        private AquaponicsGrowbed.DatabaseAquaponicsGrowbed growbedDatabase;

        [SerializeField]
        private ConstructionSystemManager constructionSystem;

        /// <summary>
        /// Deploy areas indexed by commodity category: entry 0 for plants and entry 1 for every
        /// other commodity, as buyBoxSeed and getRandomDeploySeedBoxPosition index it, so the list
        /// needs at least two entries.
        /// </summary>
        [SerializeField]
        private List<DeployPoint> commodityBoxDeployPoints = new List<DeployPoint>();

        /// <summary>
        /// Single deploy area whose round-robin point buyBoxContainer uses for purchased container
        /// boxes.
        /// </summary>
        [SerializeField]
        private DeployPoint containerBoxDeployPoint;

        /// <summary>
        /// One hold progress view shared by growbed moving and infected-commodity removal; every
        /// caller null-checks it, so leaving it unassigned only hides the progress.
        /// </summary>
        [Header("UI")]
        [SerializeField]
        private RENNOVIA.ProgressView.ProgressViewWithText holdProgressView;

        [SerializeField]
        private SpatialGrowbedAnalyticsView spatialGrowbedAnalyticsView;

        [SerializeField]
        private GrowbedAnalyticsUIView growbedAnalyticsUIView;


        /// <summary>
        /// Set only in onPlayerStarted; until then isPlayerCarryingItem and anything that calls it
        /// would dereference null.
        /// </summary>
        private OnlinePlayer player;

        private EInteractMode currentInteractMode;

        /// <summary>
        /// Enabled only while the player's hands are empty, so growbeds can be picked up;
        /// updateInteractionModeByBox and updateInteractionModeByNutrient turn it off while a box
        /// or nutrient is carried.
        /// </summary>
        private SandboxItemInteraction sandboxItemInteraction;

        /// <summary>
        /// Receivers of harvest, nutrient, build and purchase notifications. addSubscriber keeps
        /// entries unique, and onStart empties the list.
        /// </summary>
        private List<IPlayerGrowbedMediatorSubscriber> subscribers = new List<IPlayerGrowbedMediatorSubscriber>();

        /// <summary>
        /// Local unlock overrides keyed by growbed persistent id. An entry here takes precedence
        /// over the growbed manager's own lock state.
        /// </summary>
        private Dictionary<int, bool> unlockedGrowbeds = new Dictionary<int, bool>();

        protected override void onAwake()
        {
            base.onAwake();
            // Subscribes in Awake, before Start, so a player that starts early is still caught.
            // The event is static, so OnDestroy has to remove the handler again.
            OnlinePlayer.OnClientStarted += onPlayerStarted;
        }

        void OnDestroy()
        {
            OnlinePlayer.OnClientStarted -= onPlayerStarted;
            // Also drops the cancel-move input handler in case the component is destroyed while a
            // growbed is being carried. Removing a handler that was never added is a no-op for C#
            // events.
            disableCancelMoveGrowbedAction();
        }

        protected override void onStart()
        {
            base.onStart();
            initSingleton(this);
            // Clearing here discards any subscriber registered before this component's Start, so
            // subscribers must register after that point.
            subscribers.Clear();
        }

        public override void OnStartServer()
        {
            base.OnStartServer();

            // The growbed manager is optional here; without it OnGrowbedStartServer never fires.
            if (growbedManager != null)
            {
                growbedManager.OnGrowbedStartServer += GrowbedManager_onGrowbedStartServer;
            }
        }

        /// <summary>
        /// Unlocks persistent id 1 in every build and id 2 only outside the demo version. Every
        /// other id falls through to the growbed manager in isGrowbedLocked.
        /// </summary>
        private void initUnlockGrowbeds()
        {
            unlockGrowbed(1);

            if (!Seed.Version.isDemoVersion())
            {
                unlockGrowbed(2);
            }
        }

        private void unlockGrowbed(int _idPersistent)
        {
            unlockedGrowbeds[_idPersistent] = true;
        }

        /// <summary>
        /// A local entry decides first: in a demo build, id 1 returns false (unlocked), while id 2
        /// has no entry and is answered by growbedManager.isGrowbedLocked.
        /// </summary>
        public bool isGrowbedLocked(int _idPersistent)
        {
            bool _isUnlock;
            if (unlockedGrowbeds.TryGetValue(_idPersistent, out _isUnlock))
            {
                return !_isUnlock;
            }

            return growbedManager.isGrowbedLocked(_idPersistent);
        }

        /// <summary>
        /// Ignores a subscriber that is already registered, so each subscriber receives every
        /// notification once.
        /// </summary>
        public void addSubscriber(IPlayerGrowbedMediatorSubscriber _subscriber)
        {
            if (!subscribers.Contains(_subscriber))
            {
                subscribers.Add(_subscriber);
            }
        }

        /// <summary>
        /// Returns false when the subscriber was not registered.
        /// </summary>
        public bool removeSubscriber(IPlayerGrowbedMediatorSubscriber _subscriber)
        {
            return subscribers.Remove(_subscriber);
        }

        private void showMessageStillHaveUnfinishedGrowbed()
        {
            string _title = LangExtension.translate("Buy Item Failed");
            string _body = LangExtension.translate("Please complete your unfinished growbed first");
            string _btnYesLabel = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _body, _btnYesLabel);
        }

        /// <summary>
        /// Shown by buyBoxSeed when the matching seed or fry deploy area reports full; no money is
        /// taken in that case.
        /// </summary>
        private void showMessageBoxCommodityFull()
        {
            string _title = LangExtension.translate("Buy Item Failed");
            string _body = LangExtension.translate("Delivery Package Area is full.{ENTER}Please move the unprocess box first.");
            string _btnYesLabel = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _body, _btnYesLabel);
        }

        /// <summary>
        /// Picks the seedling wording for plants and the fry wording for everything else. It
        /// translates the template first and then replaces {NAME} and {AMOUNT}, so every
        /// translation has to keep those tokens.
        /// </summary>
        private void showMessageBoxCommodityArrived(int _idCommodity, int _amount)
        {
            string _title = LangExtension.translate("Buy Item Success");

            string _commodityName = LangExtension.translate(databaseCommodity.getCommodityName(_idCommodity));
            string _body;
            string _amountStr = _amount.ToString();
            if (databaseCommodity.isPlant(_idCommodity))
            {
                _body = LangExtension.translate("{NAME} seedlings have been delivered. A total of {AMOUNT} items have been purchased.{ENTER}Seed Box are ready for pickup at the Delivery Package Area in the greenhouse.")
                   .Replace("{NAME}", _commodityName)
                   .Replace("{AMOUNT}", _amountStr);
            }
            else
            {
                _body = LangExtension.translate("{NAME} fry have been delivered. A total of {AMOUNT} items have been purchased.{ENTER}Fry Box are ready for pickup at the Delivery Package Area in the greenhouse.")
                   .Replace("{NAME}", _commodityName)
                   .Replace("{AMOUNT}", _amountStr);
            }

            string _btnYesLabel = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _body, _btnYesLabel);
        }

        private void showMessageGrowbedArrived(int _idGrowbed)
        {
            string _title = LangExtension.translate("Buy Item Success");

            // The growbed name comes from the manager and is put into the translated template as
            // it is, without a separate translation.
            string _growbedName = growbedManager.getGrowbedName(_idGrowbed);
            string _body = LangExtension.translate("{NAME} Growbed has been delivered.{ENTER}Please check the Assembly Area in the greenhouse to begin setup.")
                .Replace("{NAME}", _growbedName);

            string _btnYesLabel = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _body, _btnYesLabel);
        }

        /// <summary>
        /// Maps the commodity to box category 1 for plants and 2 for everything else. It returns
        /// the last box id the box manager lists for that category, or -1 when the list is empty.
        /// </summary>
        private int getIdBoxByCommodity(int _idCommodity)
        {
            int _idBox;
            int _commodityType = databaseCommodity.isPlant(_idCommodity) ? 1 : 2;

            List<int> _idBoxes = boxToRackMediator.boxManager.getIdBoxesByCommodityType(_commodityType);
            if (_idBoxes.Count <= 0)
            {
                return -1;
            }

            _idBox = _idBoxes[_idBoxes.Count - 1];
            return _idBox;
        }

        /// <summary>
        /// Harvest click path. It does nothing unless the player carries a BoxObject. A sick
        /// commodity only shows a hint, because it is removed by holding (see
        /// onPerformHoldCommodity); a ready one starts a transfer, and any other shows a not-ready
        /// notice.
        /// </summary>
        private void onClickCommodity(InteractableGrowbedItem _growbed, InteractableCommodity _commodity)
        {
            BoxObject _boxObject;
            if (!isPlayerCarryingItem(out _boxObject))
            {
                return;
            }

            if (_commodity.isSick())
            {
                NotificationView.getInstance().showNotification(LangExtension.translate("This commodity is infected and will die. Hold to remove it."), true, true);
                return;
            }

            if (_commodity.isReadyToHarvest())
            {
                transferCommodityToBox(_growbed, _commodity, _boxObject);
            }
            else
            {
                showCommodityNotReadyToHarvest(_commodity);
            }
        }

        /// <summary>
        /// Checks the carried box, then harvests every harvestable commodity of the clicked one's
        /// id and quality from the growbed into the box, starting with the clicked commodity.
        /// </summary>
        private void transferCommodityToBox(InteractableGrowbedItem _growbed, InteractableCommodity _commodity, BoxObject _boxObject)
        {
            BoxTransient _boxTransient = _boxObject.getTransient();
            EBoxType _boxType = _boxTransient.getBoxType();
            ECommodityType _temporarayCommodityType = _commodity.getTransient().getCommodityType();

            // Only Harvest and Container boxes accept harvested commodities; a Seed box carried
            // here just logs a warning.
            if (_boxType != EBoxType.Harvest && _boxType != EBoxType.Container)
            {
                Debug.LogWarning("WRONG BOX TYPE");
                return;
            }

            // check box is not mix type
            int _commodityId = _commodity.getIdType();
            ECommodityQualityState _commodityQualityState = _commodity.getTransient().getQualityState();
            // A box commodity id of -1 and a carried quality of None mean the box is still empty
            // and accept anything. Otherwise both must match: a box holding id 5 rejects a click
            // on id 7 even at the same quality.
            bool _idConditional = _boxTransient.getCommodityId() != -1 && _boxTransient.getCommodityId() != _commodityId;
            bool _qualityConditional = _boxTransient.getCarryingQualityState() != ECommodityQualityState.None && _boxTransient.getCarryingQualityState() != _commodityQualityState;
            if (_idConditional || _qualityConditional)
            {
                NotificationView.getInstance().showNotification(LangExtension.translate("Cannot mix commodity type or quality to one box!"), true, true);
                return;
            }


            // check if container is already full
            ISellStorage[] _sellStorages = _boxObject.getSellStorages();

            // Plants map to sell-storage type 1 and every other commodity to type 2. A box without
            // that storage ends the transfer silently.
            EStorageSellType _storageType = (EStorageSellType)(_temporarayCommodityType == ECommodityType.Plant ? 1 : 2);

            ISellStorage _sellStorage = _sellStorages.FirstOrDefault(_storage => _storage.getStorageType() == _storageType);
            if (_sellStorage == null)
            {
                return;
            }

            // A null container is treated as a full harvest box; autoHarvestCommodities stops on
            // the same condition.
            if (_sellStorage.getContainer() == null)
            {
                NotificationView.getInstance().showNotification(LangExtension.translate("Your harvest box is full"), true, true);
                return;
            }


            // If the clicked commodity is not in the filtered list, the rotation below starts as
            // if it were at index 0.
            List<InteractableCommodity> _harvestableCommodities = _growbed.getHarvestableSameTypeCommodities(_commodityId, _commodityQualityState);
            int _listOffset = _harvestableCommodities.IndexOf(_commodity);
            if (_listOffset < 0)
            {
                _listOffset = 0;
            }

            // temporary list
            List<InteractableCommodity> _tempHarvestableCommodities = new List<InteractableCommodity>();

            // make the selected commodity firsts
            for (int i = 0; i < _harvestableCommodities.Count; i++)
            {
                // Builds a list that autoHarvestCommodities, which walks from the end, will
                // process starting at the clicked item. For [A,B,C,D] with C clicked (offset 2),
                // the list becomes [B,A,D,C], so the harvest order is C, D, A, B.
                _listOffset--;
                if (_listOffset < 0)
                {
                    _listOffset = _harvestableCommodities.Count - 1;
                }

                _tempHarvestableCommodities.Add(_harvestableCommodities[_listOffset]);
            }

            // Seconds between starting one commodity's flight and the next.
            float _interval = 0.2f;

            // The TransferBoxCommodity state is held until the coroutine's completion callback
            // removes it, after the last flight has landed.
            PlayerStateManager.getInstance().addActiveState(EPlayerState.TransferBoxCommodity);
            StartCoroutine(autoHarvestCommodities(_growbed, _tempHarvestableCommodities, _boxObject, _interval, () =>
            {
                PlayerStateManager.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
            }));
        }

        /// <summary>
        /// Called from each flight's arrival callback, so subscribers hear about a harvest only
        /// after that commodity is removed from the growbed.
        /// </summary>
        private void publishOnHarvestCommodity(int _growbedPersistentId, int _commodityPersistentId)
        {
            foreach (IPlayerGrowbedMediatorSubscriber _sub in subscribers)
            {
                _sub.onCommodityHarvested(_growbedPersistentId, _commodityPersistentId);
            }
        }

        private void showCommodityNotReadyToHarvest(InteractableCommodity _commodity)
        {
            string _harvestName = LangExtension.translate(databaseCommodity.getCommodityName(_commodity.getIdType()));
            // The {NAME} token is replaced after translation, the same way as in the other
            // templated messages.
            string _word = LangExtension.translate("{NAME} is not ready to harvest yet").Replace("{NAME}", _harvestName);
            NotificationView.getInstance().showNotification(_word, true, true);
        }

        private void onPlayerStarted(object _sender, EventArgs _e)
        {
            // The sender is expected to be the player's GameObject; any other sender type would
            // make this cast throw.
            GameObject _playerObject = (GameObject)_sender;
            player = _playerObject.GetComponent<OnlinePlayer>();
            sandboxItemInteraction = player.GetComponentInChildren<SandboxItemInteraction>();

            // Shows and updates the shared progress view while the sandbox hold to pick up a
            // growbed runs.
            sandboxItemInteraction.OnStartHold += SandboxItemInteraction_onStartHold;
            sandboxItemInteraction.OnStopHold += SandboxItemInteraction_onStopHold;
            sandboxItemInteraction.OnUpdateProgressHold += SandboxItemInteraction_onUpdateProgressHold;

            // Commodity clicks go to onClickCommodity (the second action is passed as null) and
            // storage clicks go to onClickStorage. All other growbed callbacks reach this object
            // as the manager's listener.
            growbedManager.setActionOnClickCommodity(onClickCommodity, null);
            growbedManager.setActionOnClickStorage(onClickStorage);
            growbedManager.setGrowbedManagerListener(this);

            // Starts in deploy-growbed mode, which matches empty hands and the enabled sandbox
            // interaction.
            growbedManager.changeToDeployGrowbedMode();

            constructionSystem.setActionOnItemConstructed(onItemConstructed);

            initUnlockGrowbeds();
        }

        #region State Management

        /// <summary>
        /// Marks the player as busy holding and shows the move message;
        /// SandboxItemInteraction_onStopHold removes the same state.
        /// </summary>
        private void SandboxItemInteraction_onStartHold(SandboxItemInteraction _item)
        {
            PlayerStateManager.getInstance().addActiveState(EPlayerState.HoldToInteract);
            string _message = LangExtension.translate("Moving growbed...");
            showHoldProgress(_message);
        }

        private void SandboxItemInteraction_onStopHold(SandboxItemInteraction _item)
        {
            PlayerStateManager.getInstance().removeActiveState(EPlayerState.HoldToInteract);
            hideHoldProgress();
        }

        private void SandboxItemInteraction_onUpdateProgressHold(SandboxItemInteraction _item, float _progress)
        {
            updateHoldProgress(_progress);
        }

        #endregion

        #region UI
        /// <summary>
        /// Public wrappers around the shared progress view; each one is a no-op when no view is
        /// assigned.
        /// </summary>
        public void showHoldProgress(string _text)
        {
            if (holdProgressView != null)
            {
                holdProgressView.updateText(_text);
                holdProgressView.show();
            }
        }

        public void hideHoldProgress()
        {
            if (holdProgressView != null)
            {
                holdProgressView.hide();
            }
        }

        public void updateHoldProgress(float _progress)
        {
            if (holdProgressView != null)
            {
                holdProgressView.updateProgress(_progress);
            }
        }

        #endregion

        /// <summary>
        /// Delegates to the player, so it must not be called before onPlayerStarted has set player.
        /// </summary>
        public bool isPlayerCarryingItem<T>(out T _carryingItem) where T : Component
        {
            return player.isCarryingItem(out _carryingItem);
        }

        /// <summary>
        /// Called when the carried box changes. No box restores growbed moving; a Seed box allows
        /// planting; a Harvest or Container box allows harvesting; any other box disables growbed
        /// interaction. Carrying any box disables sandbox pickup.
        /// </summary>
        public void updateInteractionModeByBox(IBoxObject _boxObject)
        {
            // if no box it is as same as empty hand
            if (_boxObject == null)
            {
                growbedManager.changeToDeployGrowbedMode();
                sandboxItemInteraction.enabled = true;
                return;
            }

            EBoxType _boxType = _boxObject.getTransient().getBoxType();
            if (_boxType == EBoxType.Seed)
            {
                growbedManager.changeToDeployCommodityMode();
            }
            else if (_boxType == EBoxType.Harvest || _boxType == EBoxType.Container)
            {
                growbedManager.changeToHarvestCommodityMode();
            }
            else
            {
                growbedManager.disableInteractGrowbeds();
            }

            sandboxItemInteraction.enabled = false;
        }

        /// <summary>
        /// A carried nutrient uses the same deploy-commodity mode as a seed box, so clicks on
        /// storages reach onClickStorage and from there onCarryingNutrientAndClickStorage.
        /// </summary>
        public void updateInteractionModeByNutrient(INutrientObject _nutrientObject)
        {
            if (_nutrientObject == null)
            {
                growbedManager.changeToDeployGrowbedMode();
                sandboxItemInteraction.enabled = true;
                return;
            }

            growbedManager.changeToDeployCommodityMode();
            sandboxItemInteraction.enabled = false;
        }

        /// <summary>
        /// A carried box is checked first, and a carried nutrient is only checked when there is no
        /// box. With neither, the click does nothing.
        /// </summary>
        private void onClickStorage(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage)
        {
            // Check if the player is carrying a box
            if (isPlayerCarryingItem(out BoxObject _boxObject))
            {
                // Get the storage objects from the box
                List<GameObject> _storageObjects = _boxObject.getSellStorageWithMostObject().getStorageObjects();
                // Objects come from the box's sell storage that holds the most objects; an empty
                // list makes the click do nothing, with no message.
                EGrowbedStorageType _interactableStorageType = _interactableStorage.getStorageItem().getStorageType();

                // Check if there are storage objects and perform deployment
                if (_storageObjects.Count > 0)
                {
                    BoxTransient _boxTransient = _boxObject.getTransient();

                    //Check Type Match
                    if (!isTypeMatch(_interactableStorageType, _boxTransient.getCommodityType()))
                    {
                        // Plants must go on plant storage and fish on fish storage (see
                        // isTypeMatch).
                        showNotificationWrongStorageType();
                        return;
                    }

                    //Check is Store is Empty
                    if (_boxTransient.getCommodityType() == ECommodityType.Fish && !isFishStorageEmpty(_interactableGrowbed, _interactableStorage))
                    {
                        // For fish, this checks tank capacity. When the tank has room, the else-if
                        // below still runs, and like every plant drop it blocks the spot only if a
                        // plant commodity already uses this storage's slot id.
                        NotificationView.getInstance().showNotification(LangExtension.translate("Your fish tank is full"), true, true);
                        return;
                    }
                    else if (!isStorageEmpty(_interactableGrowbed, _interactableStorage))
                    {
                        NotificationView.getInstance().showNotification(LangExtension.translate("This spot is already occupied. Please put the commodity on an empty spot"), true, true);
                        return;
                    }

                    // Start the deploy commodity coroutine
                    StartCoroutine(deployBoxCommoditiesToGrowbed(_interactableGrowbed, _interactableStorage, _storageObjects, _boxTransient));
                }
                // Returning here keeps the nutrient branch from running while a box is carried.
                return;
            }

            //Check if the player is carrying nutrient
            if (isPlayerCarryingItem(out NutrientObject _nutrientObject))
            {
                onCarryingNutrientAndClickStorage(_nutrientObject, _interactableGrowbed, _interactableStorage);
                return;
            }
        }

        /// <summary>
        /// Nutrients can only go into fish (water) storage and must not be empty; after both checks
        /// it starts the animated transfer.
        /// </summary>
        public void onCarryingNutrientAndClickStorage(NutrientObject _nutrientObject, IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage)
        {
            if (_interactableStorage.getStorageItem().getStorageType() != EGrowbedStorageType.Fish)
            {
                string _word = LangExtension.translate("The nutrients can only be placed in water.");
                NotificationView.getInstance().showNotification(_word, true, true);

                return;
            }
            if (_nutrientObject.getTransient().isNutrientEmpty() == true)
            {
                string _word = LangExtension.translate("The nutrients you are holding are empty.");
                NotificationView.getInstance().showNotification(_word, true, true);

                return;
            }

            StartCoroutine(deployNutrientToGrowbed(_interactableGrowbed, _interactableStorage, _nutrientObject));
        }

        /// <summary>
        /// Flies each nutrient object, last to first, to the storage 0.2 seconds apart. Each
        /// arrival lowers the nutrient's count by one, and once all have landed the nutrient's
        /// effects are applied to the growbed.
        /// </summary>
        private IEnumerator deployNutrientToGrowbed(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage, NutrientObject _nutrientObject)
        {

            PlayerStateManager.getInstance().addActiveState(EPlayerState.TransferBoxCommodity);

            Transform _storageTransform = _interactableStorage.getTransform();
            ISellStorage _sellStorage = _nutrientObject.getNutrientStorage();
            List<GameObject> _storageObjects = _sellStorage.getStorageObjects();

            // The count of objects is taken before the loop, because each arrival callback
            // increments _itemLoop towards it.
            int _loopCount = _storageObjects.Count;
            int _itemLoop = 0;
            for (int i = _loopCount - 1; i >= 0; i--)
            {
                playSoundPutCommodity(ECommodityType.Fish);
                ObjectCurveMover.curveMovement(_storageObjects[i].transform, _storageTransform, 0.5f, 0.5f, () =>
                {
                    NutrientTransient _transient = _nutrientObject.getTransient();
                    int _amountMinus = 1;
                    // One unit is subtracted per arriving object through the nutrient manager's
                    // command, so four objects lower the count by four.
                    nutrientMediator.NutrientManager.cmd_updateNutrientCount(_transient.getId(), -_amountMinus);
                    _itemLoop++;
                });

                float interval = 0.2f;
                yield return new WaitForSeconds(interval);
            }

            // Effects are applied only after every flight has landed, not when the last one
            // starts.
            yield return new WaitUntil(() => _itemLoop >= _loopCount);

            applyNutrientIntoGrowbed(_interactableGrowbed, _nutrientObject);

            PlayerStateManager.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
        }

        /// <summary>
        /// Sends the nutrient's general and special-commodity effect percentages to the growbed
        /// through manager commands, then notifies subscribers with the nutrient's persistent id
        /// and key.
        /// </summary>
        private void applyNutrientIntoGrowbed(IInteractableGrowbed _interactableGrowbed, NutrientObject _nutrientObject)
        {
            int _idGrowbed = _interactableGrowbed.getTransient().getId();
            int _idNutrient = _nutrientObject.getId();
            NutrientTransient _nutrientTransient = _nutrientObject.getTransient();
            float _percentage = _nutrientTransient.getNutrientPercentageEffect();
            float _specialPercentage = _nutrientTransient.getSpecialCommodityPercentageEffect();
            growbedManager.cmd_UpdateNutrientPercentageEffect(_idGrowbed, _percentage);
            growbedManager.cmd_UpdateSpecialCommodityPercentageEffect(_idGrowbed, _specialPercentage);
            publishApplyNutrient(_nutrientTransient.getPersistentId(), _nutrientTransient.getKey());
        }

        private void publishApplyNutrient(int _persistentIdNutrient, string _nutrientKey)
        {
            foreach (IPlayerGrowbedMediatorSubscriber _sub in subscribers)
            {
                _sub.onNutrientApplied(_persistentIdNutrient, _nutrientKey);
            }
        }

        /// <summary>
        /// Interactive box-to-growbed transfer with sounds, a 0.2 second pace and the
        /// TransferBoxCommodity state. Fish all go into the clicked tank up to its capacity. Plants
        /// fill empty pots, starting at the clicked pot and wrapping around.
        /// </summary>
        private IEnumerator deployBoxCommoditiesToGrowbed(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _firstStorage, List<GameObject> _storageObjects, BoxTransient _boxTransient)
        {
            PlayerStateManager.getInstance().addActiveState(EPlayerState.TransferBoxCommodity);

            ECommodityType _commodityType = _boxTransient.getCommodityType();

            if (_commodityType == ECommodityType.Fish)
            {
                // Fish example: a tank with capacity 10 and 7 fish leaves 3 places, so with 5 fish
                // in the box the objects at indices 4, 3 and 2 are deployed and two stay in the
                // box.
                int _capacity = _firstStorage.getStorageItem().getCountContainer();
                AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_interactableGrowbed.getTransient();
                List<ITransient> _fishCommodities = getFishCommodities(_growbedTransient);
                if (_fishCommodities.Count < _capacity)
                {
                    int _remainingCapacity = _capacity - _fishCommodities.Count;
                    int _currentStorageObjectIndex = _storageObjects.Count - 1;
                    for (int i = 0; i < _remainingCapacity; i++)
                    {
                        if (_currentStorageObjectIndex < 0)
                        {
                            // The state has to be removed here because yield break skips the
                            // removal at the end of the coroutine.
                            PlayerStateManager.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
                            yield break;
                        }

                        GameObject _storageObject = _storageObjects[_currentStorageObjectIndex--];
                        // Initial growth passed to deployCommodityToGrowbed, where it selects the
                        // object's scale for the current phase.
                        float _initGrowthCommodity = 0.01f;

                        playSoundPutCommodity(_commodityType);
                        deployCommodityToGrowbed(_interactableGrowbed, _firstStorage, _boxTransient, _storageObject, _initGrowthCommodity);
                        float interval = 0.2f;
                        yield return new WaitForSeconds(interval);
                    }
                }
            }
            else
            {
                List<IInteractableGrowbedStorage> _emptyStorages = _interactableGrowbed.getEmptyStorages(_commodityType);
                int _currentStorageObjectIndex = _emptyStorages.IndexOf(_firstStorage);
                // Plant example: with empty pots [P0,P1,P2,P3] and P2 clicked, the index starts at
                // 2. If the clicked pot is not in the list, filling starts at index 0.
                int _remainingCapacity = _currentStorageObjectIndex != -1 ? _currentStorageObjectIndex : 0;

                bool _containerExists = true;
                // Runs from the box's last object down, until the box is empty or every empty pot
                // has received one. Five seeds for the four pots above fill P2, P3, P0, P1, and
                // the fifth stays in the box.
                for (int i = _storageObjects.Count - 1; i >= 0 & _containerExists; i--)
                {
                    GameObject _storageObject = _storageObjects[i];
                    IInteractableGrowbedStorage _activeStorage = _emptyStorages[_remainingCapacity++];
                    float _initGrowthCommodity = 0.01f;

                    playSoundPutCommodity(_commodityType);
                    deployCommodityToGrowbed(_interactableGrowbed, _activeStorage, _boxTransient, _storageObject, _initGrowthCommodity);
                    float interval = 0.2f;
                    yield return new WaitForSeconds(interval);

                    // Wraps past the last empty pot: after P3, index 4 becomes 0, so P0 is next.
                    if (_remainingCapacity >= _emptyStorages.Count)
                    {
                        _remainingCapacity = 0;
                    }

                    // Returning to the starting index means each empty pot received one object, so
                    // the loop stops.
                    if (_remainingCapacity == _currentStorageObjectIndex)
                    {
                        _containerExists = false;
                    }
                }
            }

            // Only the TransferBoxCommodity state is cleared here; the flights started by
            // deployCommodityToGrowbed may still be landing.
            PlayerStateManager.getInstance().removeActiveState(EPlayerState.TransferBoxCommodity);
        }

        /// <summary>
        /// Returns true while the tank still has room rather than only when it is empty: capacity
        /// 10 with 9 fish gives true, and with 10 fish gives false.
        /// </summary>
        private bool isFishStorageEmpty(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage)
        {
            int _capacity = _interactableStorage.getStorageItem().getCountContainer();
            AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_interactableGrowbed.getTransient();

            List<ITransient> _fishCommodities = getFishCommodities(_growbedTransient);
            return _fishCommodities.Count < _capacity;
        }

        /// <summary>
        /// Casts every commodity transient of the growbed to ICommodityTransient, so a transient of
        /// another kind in that list would throw.
        /// </summary>
        private List<ITransient> getFishCommodities(AquaponicsGrowbedTransient _growbedTransient)
        {
            return _growbedTransient.getCommodities().
                Where(_t => { return ((ICommodityTransient)_t).getCommodityType() == ECommodityType.Fish; }).
                ToList();
        }

        /// <summary>
        /// A pot counts as free when no plant commodity of the growbed has this storage's slot id;
        /// fish are skipped even if their slot id matches.
        /// </summary>
        private bool isStorageEmpty(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage)
        {
            int _idSlot = _interactableStorage.getIdSlot();
            AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_interactableGrowbed.getTransient();
            List<ITransient> _commodities = _growbedTransient.getCommodities();
            foreach (ICommodityTransient _t in _commodities)
            {
                if (_t.getCommodityType() != ECommodityType.Plant)
                {
                    continue;
                }

                if (_t.getSlotId() == _idSlot)
                {
                    return false;
                }
            }

            return true;
        }


        private static void showNotificationWrongStorageType()
        {
            string _word = LangExtension.translate("Incorrect deploy spot. Please put plants on the pot or fish on the tank.");
            NotificationView.getInstance().showNotification(_word, true, true);
        }

        /// <summary>
        /// True only for plant-on-plant and fish-on-fish pairs; every other combination is
        /// rejected.
        /// </summary>
        private bool isTypeMatch(EGrowbedStorageType _storageType, ECommodityType _commodityType)
        {
            return (_storageType == EGrowbedStorageType.Plant && _commodityType == ECommodityType.Plant)
                || (_storageType == EGrowbedStorageType.Fish && _commodityType == ECommodityType.Fish);
        }

        /// <summary>
        /// Plants and fish each have their own put sound; any other commodity type leaves the path
        /// empty and plays nothing.
        /// </summary>
        private void playSoundPutCommodity(ECommodityType _eCommodityType)
        {
            string _soundPath = "";
            if (_eCommodityType == ECommodityType.Plant)
            {
                _soundPath = "Sounds/SFX/SFX_Drip_Low";
            }
            else if (_eCommodityType == ECommodityType.Fish)
            {
                _soundPath = "Sounds/SFX/StorageFishPut";
            }

            if (_soundPath != "")
            {
                SoundManager.getInstance().playOneShot("SFX", _soundPath, 1f, true, false);
            }
        }

        /// <summary>
        /// Scales the object to the commodity's phase scale at the given growth, then flies it to
        /// the storage. On arrival it asks the manager to create the commodity, removes one
        /// commodity from the box on the server, and then runs the optional callback.
        /// </summary>
        private void deployCommodityToGrowbed(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage, BoxTransient _boxTransient, GameObject _commodityObject, float _initGrowthCommodity, Action _onCompleteDeploy = null)
        {
            int _commodityTypeId = _boxTransient.getCommodityId();
            _commodityObject.transform.localScale = Vector3.one * databaseCommodity.getCurrentPhaseScale(_commodityTypeId, _initGrowthCommodity);
            Transform _storageTransform = _interactableStorage.getTransform();
            ObjectCurveMover.curveMovement(_commodityObject.transform, _storageTransform, 0.5f, 0.5f, () =>
            {

                growbedManager.deployCommodity(_interactableGrowbed, _interactableStorage, _commodityTypeId);
                cmd_removeCommodityFromSeedBox(_boxTransient.getId());

                _onCompleteDeploy?.Invoke();
            });


        }

        /// <summary>
        /// Mirror command that any client can call, because authority is not required; it runs on
        /// the server. It removes the last commodity the box manager lists for the box, and an
        /// empty box is left unchanged.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmd_removeCommodityFromSeedBox(int _boxId)
        {
            List<ITransient> _commodities = boxToRackMediator.boxManager.server_getBoxCommodities(_boxId);
            int _lastCommodityId = _commodities.Count;
            if (_lastCommodityId > 0)
            {
                ICommoditySellTransient _object = (ICommoditySellTransient)_commodities[_lastCommodityId - 1];
                List<ITransient> _commoditiesParameter = new List<ITransient>() { _object };
                boxToRackMediator.boxManager.server_removeCommodity(_boxId, _commoditiesParameter);
            }

        }

        /// <summary>
        /// Construction-finished callback: deploys the built growbed at the given position and
        /// rotation, tells the player to move it out of the assembly area, and then tracks and
        /// publishes the build.
        /// </summary>
        private void onItemConstructed(int _persistentId, Vector3 _position, Quaternion _rotation)
        {
            growbedManager.cmdDeployItem(_persistentId, _position, _rotation);

            showNotificationMoveYourGrowbed();

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/ObjectiveComplete", 1f, true, false);

            sendTrackerCompleteBuildGrowbed(_persistentId);

            publishGrowbedBuilt(_persistentId);
        }

        private void showNotificationMoveYourGrowbed()
        {
            NotificationView.getInstance().showNotification(LangExtension.translate("Please move your new growbed from the Assembly area."), true, true);
        }

        private void publishGrowbedBuilt(int _persistentId)
        {
            foreach (IPlayerGrowbedMediatorSubscriber _sub in subscribers)
            {
                _sub.onGrowbedBuilt(_persistentId);
            }
        }

        /// <summary>
        /// Sends the built growbed's persistent id as growbed_id with the COMPLETE_BUILD_GROWBED
        /// event.
        /// </summary>
        private void sendTrackerCompleteBuildGrowbed(int _growbedPersistentId)
        {
            JObject _param = JObject.FromObject(new
            {
                growbed_id = _growbedPersistentId
            });

            Seed.Tracker.track(EEventTracker.COMPLETE_BUILD_GROWBED, _param);
        }

        /// <summary>
        /// Buys a batch of seed or fry. It deploys the boxes only if a matching box id exists and
        /// the category's deploy area is not full; otherwise no money is taken.
        /// </summary>
        public void buyBoxSeed(int _idPersistentCommodity, int _buyPrice, int _number)
        {
            int _idBox = getIdBoxByCommodity(_idPersistentCommodity);

            // Deploy-area index 0 for plants and 1 otherwise; this is separate from the box
            // category codes 1 and 2 used in getIdBoxByCommodity.
            var _commodityType = databaseCommodity.isPlant(_idPersistentCommodity) ? 0 : 1;
           
            // A box id that is not positive, including the -1 for no matching box, ends the
            // purchase with no message.
            if (_idBox > 0)
            {
                if (commodityBoxDeployPoints[_commodityType].isDeployPointFull())
                {
                    showMessageBoxCommodityFull();
                }
                else
                {
                    successBuyBoxSeed(_idPersistentCommodity, _buyPrice, _number, _commodityType, _idBox);
                }
            }
        }

        private void successBuyBoxSeed(int _idPersistentCommodity, int _buyPrice, int _amount, int _deployPos, int _idBox)
        {
            // The total is the unit price times the amount: 4 boxes at 15 take 60 from the
            // player's money, and the same 60 goes into the daily report.
            int _totalPrice = _buyPrice * _amount;
            Seed.Player.toHFS().updateMoney(-1 * _totalPrice);

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true, false);

            DailyReportManager.getInstance().addSeedPurchaseToday(_totalPrice);

            showMessageBoxCommodityArrived(_idPersistentCommodity, _amount);

            // The loader receives the amount, a per-item callback that puts one seed box at the
            // next round-robin point of the chosen area, and a completion callback that publishes
            // and tracks the purchase.
            BasicBatchLoad _loader = new BasicBatchLoad(10);
            _loader.load(_amount, _index =>
            {
                Vector3 _deployPoint = commodityBoxDeployPoints[_deployPos].getRoundRobinDeployPoint().position;
                boxToRackMediator.deployBoxSeed(_deployPoint, _idBox, _idPersistentCommodity);
            }, () =>
            {
                publishOnBuySeed(_idPersistentCommodity);
                sendTrackerBuySeed(_idPersistentCommodity);
            });
        }

        /// <summary>
        /// Uses the same 0 for plants, 1 otherwise indexing as buyBoxSeed, but picks a random point
        /// instead of a round-robin one.
        /// </summary>
        public Vector3 getRandomDeploySeedBoxPosition(ECommodityType _commodityType)
        {
            int _deployPosId = _commodityType == ECommodityType.Plant ? 0 : 1;
            return commodityBoxDeployPoints[_deployPosId].getRandomDeployPoint().position;
        }

        private void publishOnBuySeed(int _idPersistentCommodity)
        {
            foreach (IPlayerGrowbedMediatorSubscriber _sub in subscribers)
            {
                _sub.onSeedBought(_idPersistentCommodity);
            }
        }

        /// <summary>
        /// A growbed can be bought only when the loading dock has space and no delivered growbed is
        /// still waiting to be moved; each failure shows its own dialog and takes no money.
        /// </summary>
        public void buyConstructionGrowbed(int _idPersistentConstruction, int _buyPrice)
        {
            bool _isLoadingDockSpaceAvailable = constructionSystem.isLoadingDockSpaceAvailable();
            if (_isLoadingDockSpaceAvailable)
            {
                // check whether or not there is unmove yet growbed
                if (growbedManager.isUnmovedGrowbedExists())
                {
                    showMessageMoveYourGrowbedFirst();
                    return;
                }

                successBuyGrowbed(_idPersistentConstruction, _buyPrice);
            }
            else
            {
                showMessageStillHaveUnfinishedGrowbed();
            }


        }

        private void showMessageMoveYourGrowbedFirst()
        {
            string _title = LangExtension.translate("Buy Item Failed");
            string _body = LangExtension.translate("Please move your new growbed from the Assembly area.");
            string _btnYesLabel = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _body, _btnYesLabel);
        }

        /// <summary>
        /// Takes the price, plays the sound and records it in the daily report. It then announces
        /// the delivery, places the growbed on the loading dock, and notifies subscribers and the
        /// tracker.
        /// </summary>
        private void successBuyGrowbed(int _idPersistentConstruction, int _buyPrice)
        {
            Seed.Player.toHFS().updateMoney(-1 * _buyPrice);

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true, false);

            DailyReportManager.getInstance().addGrowbedPurchaseToday(_buyPrice);

            showMessageGrowbedArrived(_idPersistentConstruction);

            constructionSystem.deployItemOnLoadingDock(_idPersistentConstruction);

            publishBuyConstructionGrowbed(_idPersistentConstruction);

            sendTrackerBuyGrowbed(_idPersistentConstruction);
        }

        private void sendTrackerBuyGrowbed(int _growbedId)
        {
            JObject _param = JObject.FromObject(new
            {
                growbed_id = _growbedId
            });

            Seed.Tracker.track(EEventTracker.BUY_GROWBED, _param);
        }

        /// <summary>
        /// Sends the commodity id and type. Only plant and fish purchases are tracked; any other
        /// commodity type sends no event.
        /// </summary>
        private void sendTrackerBuySeed(int _commodityId)
        {
            ECommodityType _commodityType = databaseCommodity.getCommodityType(_commodityId);

            JObject _param = JObject.FromObject(new
            {
                commodity_id = _commodityId,
                commodity_type = _commodityType
            });

            if (_commodityType == ECommodityType.Plant)
            {
                Seed.Tracker.track(EEventTracker.BUY_SEED_PLANT, _param);
            }
            else if (_commodityType == ECommodityType.Fish)
            {
                Seed.Tracker.track(EEventTracker.BUY_SEED_FISH, _param);
            }
        }

        private void publishBuyConstructionGrowbed(int _idPersistentConstruction)
        {
            foreach (IPlayerGrowbedMediatorSubscriber _sub in subscribers)
            {
                _sub.onConstructionGrowbedBought(_idPersistentConstruction);
            }
        }


        #region Growbed Commodity Callback
        /// <summary>
        /// Hold callbacks on commodities act only on sick ones. A start adds the HoldToInteract
        /// state and shows the progress from zero.
        /// </summary>
        public void onStartHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            if (!_interactableCommodity.isSick())
            {
                return;
            }

            PlayerStateManager.getInstance().addActiveState(EPlayerState.HoldToInteract);
            if (holdProgressView != null)
            {
                string _message = LangExtension.translate("Removing infected plant...");
                holdProgressView.updateText(_message);
                holdProgressView.updateProgress(0f);
                holdProgressView.show();
            }
        }

        /// <summary>
        /// Removes the hold state and hides the progress when the hold on a sick commodity is
        /// released early.
        /// </summary>
        public void onCancelHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            if (!_interactableCommodity.isSick())
            {
                return;
            }

            PlayerStateManager.getInstance().removeActiveState(EPlayerState.HoldToInteract);
            if (holdProgressView != null)
            {
                holdProgressView.hide();
            }
        }

        /// <summary>
        /// A completed hold on a sick commodity plays the bush sound and removes it through the
        /// growbed manager.
        /// </summary>
        public void onPerformHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity)
        {
            if (!_interactableCommodity.isSick())
            {
                return;
            }

            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Bush", 1f, true, false);
            growbedManager.removeCommodity(_interactableGrowbedItem, _interactableCommodity);
        }

        /// <summary>
        /// Forwards the 0 to 1 hold fraction to the shared progress view for sick commodities only.
        /// </summary>
        public void onUpdateHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity, float _normalizedPercentage)
        {
            if (!_interactableCommodity.isSick())
            {
                return;
            }

            if (holdProgressView != null)
            {
                holdProgressView.updateProgress(_normalizedPercentage);
            }
        }

        #endregion

        #region Growbed Callback
        /// <summary>
        /// Alt opens the analytics panel and Alt2 starts a sale; other interaction types are
        /// ignored here, and Main drives moving through the hold callbacks.
        /// </summary>
        public void onClickGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if(_interactionType == EInteractionType.Alt)
            {
                showUIGrowbedAnalytics(_interactableGrowbed);
                return;
            }

            if(_interactionType == EInteractionType.Alt2)
            {
                showUISellGrowbed(_interactableGrowbed);
                return;
            }
        }

        #region Sell Growbed

        /// <summary>
        /// A growbed can be sold only when it holds no plants or fish and has a nonzero persistent
        /// id. While the confirmation is open, the local player owns it, and Cancel releases that
        /// ownership.
        /// </summary>
        private void showUISellGrowbed(IInteractableGrowbed _interactableGrowbed)
        {
            AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_interactableGrowbed.getTransient();
            if (_growbedTransient.getCommodities().Count != 0)
            {
                string _notif = LangExtension.translate("Harvest all plants and fish from the growbed before selling it.");
                NotificationView.getInstance().showNotification(_notif, true, true);

                return;
            }

            int _growbedPersistentId = _interactableGrowbed.getTransient().getPersistentId();
            // A persistent id of 0 marks a growbed that is not complete yet, so the sale is
            // refused without a message.
            if (_growbedPersistentId == 0)
            {
                //not a complete growbed
                return;
            }

            _interactableGrowbed.cmd_setOwner(Seed.NetworkManager.getLocalPlayer());

            // The sale pays the growbed's base price from the database; the same amount is shown
            // in the dialog and later credited.
            int _price = growbedDatabase.getBasePrice(_growbedPersistentId);

            string _growbedName = LangExtension.translate(growbedDatabase.getName(_growbedPersistentId));
            string _title = LangExtension.translate("Sell Growbed");
            string _description = LangExtension.translate("Are you sure you want to sell {NAME} for {PRICE}?")
                .Replace("{NAME}", _growbedName)
                .Replace("{PRICE}", RENNOVIA.utils.StringUtil.getFormattedMoney(_price));


            GlobalConfirmationView.getInstance().showConfirmation(_title, _description, () =>
            {
                onSuccessSellGrowbed(_interactableGrowbed, _price);

            }, () =>
            {
                _interactableGrowbed.cmd_setOwner(null);
            });
        }

        /// <summary>
        /// Sale is refused when another owner holds the growbed at confirmation time. Otherwise the
        /// price is credited, the growbed is deleted on the server and the sale is recorded.
        /// </summary>
        private void onSuccessSellGrowbed(IInteractableGrowbed _interactableGrowbed, int _price)
        {
            if(_interactableGrowbed.isOwnerExist() && _interactableGrowbed.getOwner() != Seed.NetworkManager.getLocalPlayer())
            {
                NotificationView.getInstance().showNotification(LangExtension.translate("This growbed is currently being processed by your employee."), true, true);
                return;
            }

            

            Seed.Player.toHFS().updateMoney(_price);
            SoundManager.getInstance().play("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true, false);

            growbedManager.cmdDeleteGrowbed(_interactableGrowbed.getTransient().getId());

            DailyReportManager.getInstance().addGrowbedSellToday(_price);
        }

        //Analytic UI

        private void showUIGrowbedAnalytics(IInteractableGrowbed _interactableGrowbed)
        {
            // Hides the floating analytics while the full panel is open and blocks interaction
            // with this growbed until the panel's close callback enables it again.
            if (growbedAnalyticsUIView != null)
            {
                if (spatialGrowbedAnalyticsView != null)
                {
                    spatialGrowbedAnalyticsView.hide();
                }

                _interactableGrowbed.disableInteract();
                growbedAnalyticsUIView.showGrowbedAnalytics(_interactableGrowbed, () =>
                { //Callback after closing Analytic UI 
                    _interactableGrowbed.enableInteract();
                });
            }
        }

        /// <summary>
        /// Updates and shows the floating analytics for the focused growbed. It also enables a
        /// non-interactable growbed again, but only when a player exists and holds no sandbox item.
        /// </summary>
        public void onFocusGrowbed(IInteractableGrowbed _interactableGrowbed, float _distance)
        {
            if (spatialGrowbedAnalyticsView == null)
            {
                return;
            }

            float _normalizedSuccessRate = _interactableGrowbed.getNormalizedSuccessRate();
            float _nutrientPercentageEffect = _interactableGrowbed.getNutrientPercentageEffect();
            float _specialCommodityPercentageEffect = _interactableGrowbed.getSpecialCommodityPercentageEffect();

            spatialGrowbedAnalyticsView.updateSuccessRate(_normalizedSuccessRate, _nutrientPercentageEffect, _specialCommodityPercentageEffect);
            spatialGrowbedAnalyticsView.show();

            if (!_interactableGrowbed.isInteractable())
            {
                if(!player || player.isHasSandboxHeldItem())
                {
                    return;
                }

                _interactableGrowbed.enableInteract();
            }
        }

        /// <summary>
        /// Hides the floating analytics when focus leaves the growbed; an unassigned view makes
        /// this a no-op.
        /// </summary>
        public void onLostFocusGrowbed(IInteractableGrowbed _interactableGrowbed)
        {
            if (spatialGrowbedAnalyticsView == null)
            {
                return;
            }

            spatialGrowbedAnalyticsView.hide();
        }

        #endregion

        #region Move Growbed

        /// <summary>
        /// Claims ownership of the growbed for the local player as soon as a Main hold starts, so
        /// it is marked as taken while the hold progresses.
        /// </summary>
        public void onStartHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (_interactionType == EInteractionType.Main)
            {
                _interactableGrowbed.cmd_setOwner(Seed.NetworkManager.getLocalPlayer());

                showHoldProgress(LangExtension.translate("Moving growbed..."));
            }
        }

        /// <summary>
        /// Releasing before the hold completes drops the cancel input, releases ownership and
        /// enables interactions again 0.2 seconds later.
        /// </summary>
        public void onCancelHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            hideHoldProgress();
            disableCancelMoveGrowbedAction();
            _interactableGrowbed.cmd_setOwner(null);
            // The delay keeps interaction from being enabled again in the same moment as the
            // release.
            Invoke(nameof(enableObjectInteractions), 0.2f);// delay enabling interacting objects
        }

        /// <summary>
        /// A completed Main hold picks the growbed up through the sandbox interaction. It also
        /// disables racks and other growbeds while carrying and listens for the cancel input.
        /// </summary>
        public void onPerformHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType)
        {
            if (_interactionType == EInteractionType.Main)
            {
                hideHoldProgress();
                sandboxItemInteraction.pickupItem();
                disableObjectInteractions();
                enableCancelMoveGrowbedAction();
            }
        }

        /// <summary>
        /// Disables racks and all growbeds together; enableObjectInteractions enables both sides
        /// again.
        /// </summary>
        private void disableObjectInteractions()
        {
            //disable interact other growbed not moved yet
            //disable sell storage, sell boxes.
            boxToRackMediator.disableInteractRacks();
            disableInteractGrowbeds();
        }

        /// <summary>
        /// Only Main holds drive the progress bar, matching onStartHoldGrowbed.
        /// </summary>
        public void onUpdateHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (_interactionType == EInteractionType.Main)
            {
                updateHoldProgress(_normalizedPercentage);
            }
        }

        #endregion

        #endregion


        #region cancel move growbed

        /// <summary>
        /// Listens to the started phase of the release-carried-object input while a growbed is
        /// carried; disableCancelMoveGrowbedAction removes it again.
        /// </summary>
        private void enableCancelMoveGrowbedAction()
        {
            InputManager.Player.ReleaseCarryingObject.started += InputManager_ReleaseCarryingObject;
        }

        private void disableCancelMoveGrowbedAction()
        {
            InputManager.Player.ReleaseCarryingObject.started -= InputManager_ReleaseCarryingObject;
        }

        private void InputManager_ReleaseCarryingObject(InputAction.CallbackContext _context)
        {
            // Acts only when the control is actually pressed at that moment.
            if (_context.control.IsPressed())
            {
                cancelMoveGrowbed();
            }
        }

        /// <summary>
        /// Cancels only when the held item carries an IInteractableGrowbed. The flag is set before
        /// the server cancel so that onMoveGrowbedCompleted skips saving the position.
        /// </summary>
        private void cancelMoveGrowbed()
        {
            if (sandboxItemInteraction)
            {
                NetworkIdentity currentlyHeld = sandboxItemInteraction.getHeldItemIdentity();
                if (currentlyHeld && currentlyHeld.TryGetComponent(out IInteractableGrowbed _interactableGrowbed))
                {
                    growbedMoveCancelled = true;
                    sandboxItemInteraction.server_cancelPickupItem();
                }
            }
        }

        #endregion

        private void GrowbedManager_onGrowbedStartServer(InteractableGrowbedItem _growbed)
        {
            OnGrowbedStartServer?.Invoke(_growbed);
        }

        /// <summary>
        /// Forwards directly to the growbed manager with the growbed id and network identity.
        /// </summary>
        public void setGrowbedOwner(int _growbedId, NetworkIdentity _netIdentity)
        {
            growbedManager.setGrowbedOwner(_growbedId, _netIdentity);
        }

        /// <summary>
        /// Caller-driven version of the box-to-growbed transfer that takes a growbed id, a delay
        /// and a completion callback. It does nothing, and never calls the callback, when the box
        /// is empty or the growbed has no empty storage of that commodity type.
        /// </summary>
        public void deployCommoditiesFromBox(BoxObject _boxObject, int _growbedId, float _delayPerDeploy, Action _onCompleteDeploySeed)
        {
            List<GameObject> _storageObjects = _boxObject.getSellStorageWithMostObject().getStorageObjects();
            BoxTransient _boxTransient = _boxObject.getTransient();
            ECommodityType _commodityType = _boxTransient.getCommodityType();

            if (_storageObjects.Count > 0)
            {
                IInteractableGrowbed _interactableGrowbed = growbedManager.getGrowbedById(_growbedId);
                List<IInteractableGrowbedStorage> _emptyStorages = _interactableGrowbed.getEmptyStorages(_commodityType);

                if (_emptyStorages.Count > 0)
                {
                    IInteractableGrowbedStorage _firstStorage = _emptyStorages[0];
                    // Filling always starts at the first empty storage, so plants go in the order
                    // getEmptyStorages returns.
                    StartCoroutine(autoDeployBoxCommoditiesToGrowbed(_interactableGrowbed, _firstStorage, _storageObjects, _boxTransient, _delayPerDeploy, _onCompleteDeploySeed));
                }
            }
        }

        /// <summary>
        /// Same filling rules as deployBoxCommoditiesToGrowbed, but with no sounds or player state
        /// and the caller's delay. Running out of objects breaks instead of yield break, so the
        /// completion callback still runs.
        /// </summary>
        private IEnumerator autoDeployBoxCommoditiesToGrowbed(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _firstStorage, List<GameObject> _storageObjects, BoxTransient _boxTransient, float _delayPerDeploy, Action _onCompleteDeploySeed)
        {
            ECommodityType _commodityType = _boxTransient.getCommodityType();

            if (_commodityType == ECommodityType.Fish)
            {
                int _capacity = _firstStorage.getStorageItem().getCountContainer();
                AquaponicsGrowbedTransient _growbedTransient = (AquaponicsGrowbedTransient)_interactableGrowbed.getTransient();
                List<ITransient> _fishCommodities = getFishCommodities(_growbedTransient);
                if (_fishCommodities.Count < _capacity)
                {
                    int _remainingCapacity = _capacity - _fishCommodities.Count;
                    int _currentStorageObjectIndex = _storageObjects.Count - 1;
                    for (int i = 0; i < _remainingCapacity; i++)
                    {
                        if (_currentStorageObjectIndex < 0)
                        {
                            break;
                        }

                        GameObject _storageObject = _storageObjects[_currentStorageObjectIndex--];
                        float _initGrowthCommodity = 0.01f;

                        deployCommodityToGrowbed(_interactableGrowbed, _firstStorage, _boxTransient, _storageObject, _initGrowthCommodity);
                        yield return new WaitForSeconds(_delayPerDeploy);
                    }
                }
            }
            else
            {
                List<IInteractableGrowbedStorage> _emptyStorages = _interactableGrowbed.getEmptyStorages(_commodityType);
                int _currentStorageObjectIndex = _emptyStorages.IndexOf(_firstStorage);
                int _remainingCapacity = _currentStorageObjectIndex != -1 ? _currentStorageObjectIndex : 0;

                bool _containerExists = true;
                for (int i = _storageObjects.Count - 1; i >= 0 & _containerExists; i--)
                {
                    GameObject _storageObject = _storageObjects[i];
                    IInteractableGrowbedStorage _activeStorage = _emptyStorages[_remainingCapacity++];
                    float _initGrowthCommodity = 0.01f;

                    deployCommodityToGrowbed(_interactableGrowbed, _activeStorage, _boxTransient, _storageObject, _initGrowthCommodity);

                    yield return new WaitForSeconds(_delayPerDeploy);

                    if (_remainingCapacity >= _emptyStorages.Count)
                    {
                        _remainingCapacity = 0;
                    }

                    if (_remainingCapacity == _currentStorageObjectIndex)
                    {
                        _containerExists = false;
                    }
                }
            }

            // Called right after the last delay. With a delay shorter than the flight, the last
            // commodities may still be flying and not yet removed from the box.
            _onCompleteDeploySeed?.Invoke();

        }

        /// <summary>
        /// Plain lookups forwarded to the growbed manager; the selection rules live there.
        /// </summary>
        public IInteractableGrowbed getAvailableGrowbedWithEmptyStorage(ECommodityType _commodityType)
        {
            return growbedManager.getAvailableGrowbedWithEmptyStorage(_commodityType);
        }

        public IInteractableGrowbed getAvailableGrowbedWithSickCommodity()
        {
            return growbedManager.getAvailableGrowbedWithSickCommodity();
        }

        /// <summary>
        /// Removes every sick commodity of the given growbed one per delay, then calls the
        /// completion callback.
        /// </summary>
        public void removeInfectedCommodities(int _growbedId, float _delayPerRemove, Action _onCompleteRemoveCommodities)
        {

            IInteractableGrowbed _growbed = growbedManager.getGrowbedById(_growbedId);
            List<InteractableCommodity> _commodities = _growbed.getSickCommodities();
            StartCoroutine(removeCommodities(_growbed, _commodities, _delayPerRemove, _onCompleteRemoveCommodities));
        }

        /// <summary>
        /// Removes the commodities from the end of the list to the front and waits the delay after
        /// each removal, including the last one.
        /// </summary>
        private IEnumerator removeCommodities(IInteractableGrowbed _growbed, List<InteractableCommodity> _commodities, float _delayPerRemove, Action _onCompleteRemoveCommodities)
        {
            for (int i = _commodities.Count - 1; i >= 0; i--)
            {
                InteractableCommodity _commodity = _commodities[i];
                growbedManager.removeCommodity(_growbed, _commodity);

                yield return new WaitForSeconds(_delayPerRemove);
            }

            _onCompleteRemoveCommodities?.Invoke();
        }

        public IInteractableGrowbed getAvailableGrowbedWithHarvestable()
        {
            return growbedManager.getAvailableGrowbedWithHarvestable();
        }

        /// <summary>
        /// Passes -1 and None as the filters, the same values a box uses in transferCommodityToBox
        /// to mean no commodity and no quality set.
        /// </summary>
        public void harvestSameTypeCommodities(int _growbedId, BoxObject _boxObject, float _delayPerHarvest, Action _onComplete)
        {
            IInteractableGrowbed _growbed = growbedManager.getGrowbedById(_growbedId);
            List<InteractableCommodity> _commodities = _growbed.getHarvestableSameTypeCommodities(-1, ECommodityQualityState.None);
            StartCoroutine(autoHarvestCommodities(_growbed, _commodities, _boxObject, _delayPerHarvest, _onComplete));
        }

        /// <summary>
        /// For each commodity, from last to first, this swaps in a sell prefab at the commodity's
        /// position and hides the original. It flies the prefab into the box, and removes and
        /// publishes the commodity when the prefab arrives.
        /// </summary>
        private IEnumerator autoHarvestCommodities(IInteractableGrowbed _growbed, List<InteractableCommodity> _commodities, BoxObject _boxObject, float _delayPerHarvest, Action _onComplete)
        {
            int _growbedPersistentId = _growbed.getTransient().getPersistentId();
            BoxTransient _boxTransient = _boxObject.getTransient();

            int _loopCount = _commodities.Count;
            // Counts the landed flights; the WaitUntil below releases only when it reaches the
            // number of commodities.
            int _itemLoop = 0;
            for (int i = _commodities.Count - 1; i >= 0; i--)
            {
                InteractableCommodity _commodity = _commodities[i];
                CommodityTransient _commodityTransient = _commodity.getTransient();

                int _commodityId = _commodityTransient.getPersistentId();
                ECommodityQualityState _commodityQualityState = _commodityTransient.getQualityState();
                ECommodityType _commodityType = _commodityTransient.getCommodityType();

                // check if container is already full
                ISellStorage[] _sellStorages = _boxObject.getSellStorages();
                // Same mapping as in transferCommodityToBox: plants use sell-storage type 1,
                // everything else type 2.
                EStorageSellType _storageType = (EStorageSellType)(_commodityType == ECommodityType.Plant ? 1 : 2);
                ISellStorage _sellStorage = _sellStorages.FirstOrDefault(_storage => _storage.getStorageType() == _storageType);
                if (_sellStorage == null)
                {
                    // Setting the counter to the total lets the WaitUntil pass at once, so the
                    // completion callback still runs when the box lacks the storage.
                    _itemLoop = _loopCount;
                    break;
                }

                Transform _sellStorageTransform = _sellStorage.getContainer();
                if (_sellStorageTransform == null)
                {
                    // A null container means the box is full; commodities not yet processed stay
                    // in the growbed.
                    _itemLoop = _loopCount;
                    break;
                }

                // instantiate sell prefab
                GameObject _sellPrefab = databaseCommodity.getSellPrefab(_commodityId);
                // The sell prefab is looked up by the commodity's persistent id and spawned with
                // the commodity's position and rotation.
                Transform _sellTransform = Instantiate(_sellPrefab.transform, _commodity.transform.position, _commodity.transform.rotation);

                // The original is only hidden here; it is removed from the growbed when its prefab
                // reaches the box.
                _commodity.gameObject.SetActive(false);

                // set box commodity
                _boxTransient.setCommodityId(_commodityId);
                _boxTransient.setCommodityType(_commodityType);
                _boxTransient.setCarryingQualityState(_commodityQualityState);

                SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Drip_Low", 1f, true, false);

                OnTakeCommodity?.Invoke(_boxObject, _commodityTransient);
                ObjectCurveMover.curveMovement(_sellTransform, _sellStorageTransform, 0.5f, 0.35f, () =>
                {
                    // On arrival the flying prefab is destroyed, the commodity is removed from the
                    // growbed, and subscribers are told about the harvest.
                    Destroy(_sellTransform.gameObject);
                    growbedManager.removeCommodity(_growbed, _commodity);
                    publishOnHarvestCommodity(_growbedPersistentId, _commodityTransient.getPersistentId());
                    _itemLoop++;
                });

                yield return new WaitForSeconds(_delayPerHarvest);
            }

            // Waits for the flights started before any break to land before calling the completion
            // callback.
            yield return new WaitUntil(() => _itemLoop >= _loopCount);

            _onComplete?.Invoke();
        }

        #region Move Growbed

        /// <summary>
        /// Set by cancelMoveGrowbed and consumed by the next onMoveGrowbedCompleted.
        /// </summary>
        private bool growbedMoveCancelled;
        /// <summary>
        /// After a cancelled move the flag is reset and the position is not saved. Otherwise the
        /// server stores the new position and rotation. Both cases release ownership and enable
        /// interactions again after 0.2 seconds.
        /// </summary>
        public void onMoveGrowbedCompleted(IInteractableGrowbed _interactableGrowbed)
        {
            if (growbedMoveCancelled)
            {
                growbedMoveCancelled = false;
            }
            else
            {
                growbedManager.server_updatePositionAndRotation(_interactableGrowbed);
            }

            disableCancelMoveGrowbedAction();
            _interactableGrowbed.cmd_setOwner(null);
            Invoke(nameof(enableObjectInteractions), 0.2f);// delay enabling interacting objects
        }

        /// <summary>
        /// Runs through Invoke by name, so renaming it also requires changing the nameof calls that
        /// schedule it.
        /// </summary>
        private void enableObjectInteractions()
        {
            growbedManager.enableInteractGrowbeds();
            boxToRackMediator.enableInteractRacks();
        }

        public void disableInteractGrowbeds()
        {
            growbedManager.disableInteractGrowbeds();
        }

        public void enableInteractGrowbeds()
        {
            growbedManager.enableInteractGrowbeds();
        }

        #endregion

        #region BuyBoxContainer

        /// <summary>
        /// Takes the price, plays the sound and places a container box at the next round-robin
        /// point of the container deploy area through a box command, then records the purchase. No
        /// space check is made before buying.
        /// </summary>
        public void buyBoxContainer(int _persistentId, int _buyPrice)
        {
            SoundManager.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true, false);

            Seed.Player.toHFS().updateMoney(-1 * _buyPrice);

            Transform _position = containerBoxDeployPoint.getRoundRobinDeployPoint();

            boxToRackMediator.cmd_deployContainerBox(_position.position, _position.rotation, _persistentId);

            DailyReportManager.getInstance().addBoxPurchaseToday(_buyPrice);
        }

        #endregion
    }
}
