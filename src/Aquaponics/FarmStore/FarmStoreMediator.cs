/*
 * Runs the farm store's daily cycle and the local player's panel for carried items. On the server
 * it follows the day: a closed store pauses the clock at day start. Opening the store door resumes
 * the clock and opens the sign, and with it the market. Day end closes the sign, and once
 * customers have gone the door offers to continue to the next day, which clears customers, closes
 * everything and shows the daily report. On each client it turns box and nutrient pick-up and
 * put-down events into updates of one lazily created info panel, and it also handles the paid
 * greenhouse opening and harvest box placement.
 */
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.DayNight;
using Aquaponics.InteractableSystem;
using Aquaponics.Market;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Aquaponics.Rack;
using Aquaponics.StorageSell;
using Hydroponic.DailyReport;
using Hydroponic.EmployeeSystem;
using RENNOVIA.UI.Notification;
using RENNOVIA.utils;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using System;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

namespace Aquaponics.FarmStore
{
    public class FarmStoreMediator : Quantum.Core.Objects.QuantumNetworkBehaviour, IInteractableObjectListener, IListenerBoxTransientChanged, ILangSubscriber, IBoxMediator, IBoxObjectHoldListener
    { 
        /// <summary>
        /// Set from the sender of OnlinePlayer.OnClientStarted; while it is null, harvest box
        /// deployment is blocked.
        /// </summary>
        private Aquaponics.Player.OnlinePlayer player;
        /// <summary>
        /// Filled lazily by getEmployeeManager, which only OnStartServer calls; while it is null,
        /// the contract checks and the contract-day decrease are skipped.
        /// </summary>
        private OnlineEmployeeManager employeeManager;
        /// <summary>
        /// True from the day-ended handler until the next day-started handler; it makes a click on
        /// the closed store door continue to the next day instead of opening the store.
        /// </summary>
        private bool dayEnded;

        [SerializeField] private Nutrient.Mediator.NutrientMediator nutrientMediator;
        [SerializeField] private BoxToRackMediator boxToRackMediator;
        [SerializeField] private PlayerGrowbedMediator playerGrowbedMediator;
        [SerializeField] private Aquaponics.Box.Data.DatabaseBox databaseBox;
        [SerializeField] private MarketMain marketMain;
        [SerializeField] private Aquaponics.Commodity.DatabaseCommodity databaseCommodity;
        [SerializeField] private DoorObject storeDoorObject;
        [SerializeField] private DoorObject storeSignObject;
        [SerializeField] private DoorObject greenhouseDoorObject;
        [SerializeField] private LockableObject greenhouseObject;
        [SerializeField] private DeployPoint harvestBoxDeployPoint;
        [SerializeField] private HoldInteractableObject deployBoxObject;
        /// <summary>
        /// Anchor transforms for deployFilledHarvestBoxes, picked by index.
        /// </summary>
        [SerializeField] private List<Transform> initBoxPoints;
        /// <summary>
        /// Candidate spots searched by getNearestMoveBoxPosition.
        /// </summary>
        [SerializeField] private List<Transform> moveBoxPoints;

        [Header("UI Reference")]
        [SerializeField] private DailyReportToFarmStoreMediator dailyReportMediator;
        
        [Header("UI Prefab")]
        [SerializeField] private Aquaponics.BoxInfo.BoxInfoView boxInfoViewPrefab;
        /// <summary>
        /// Created from the prefab on first use by getBoxInfoView and reused after that; box and
        /// nutrient displays share this one view.
        /// </summary>
        private Aquaponics.BoxInfo.BoxInfoView boxInfoView;
        /// <summary>
        /// Stays false until triggerCanOpenMarket is called, and gates highlighting the store door
        /// at day start.
        /// </summary>
        private bool canOpenMarket;

        /// <summary>
        /// Starts with an empty handler so confirmCloseStore can invoke it without a null check.
        /// </summary>
        public event Action OnConfirmCloseStore = () => { };
        public event Action OnOpenStore;
        public event Action OnOpenGreenhouse;
        public event Action<int, IRackObject> OnCommodityDeployedToRack;

        /// <summary>
        /// The mediator is registered with BoxManager during awake so it is set before boxes ask
        /// for it; the local player is listened for there too, before any player client starts.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
            BoxManager.setMediator(this);
            // Subscribed in Awake, as the other mediators do, so a player that starts before this
            // object's Start (a host spawns its own at once) is not missed.
            Aquaponics.Player.OnlinePlayer.OnClientStarted += onPlayerStarted;
        }

        protected override void onStart()
        {
            base.onStart();
            Quantum.Seed.Modules.PlotTree.PlotTreeSystem seedPlot = Singleton<Quantum.Seed.Modules.PlotTree.PlotTreeSystem>.getInstance();

            Seed.Lang.subscribe(this);
        }

        private void OnDestroy()
        {
            Aquaponics.Player.OnlinePlayer.OnClientStarted -= onPlayerStarted;
            Seed.Lang.unsubscribe(this);
        }

        public override void OnStartServer()
        {
            base.OnStartServer();

            // The day handlers are attached only on the server, so dayEnded only changes there.
            DayNightManager.getInstance().OnDayStarted += DayNightManager_onDayStarted;
            DayNightManager.getInstance().OnDayEnded += DayNightManager_onDayEnded;

            getEmployeeManager();

            // All three doors start locked; the store door becomes clickable again only through
            // highlightStoreDoor.
            setInteractableStoreDoor(false);
            setInteractableStoreSign(false);
            setInteractableGreenhouseDoor(false);
        }

        public override void OnStopServer()
        {
            DayNightManager dayNight = DayNightManager.getInstance();
            // The day-night singleton may already be gone during teardown, so unsubscribing is
            // skipped when it is null.
            if (dayNight != null)
            {
                dayNight.OnDayStarted -= DayNightManager_onDayStarted;
                dayNight.OnDayEnded -= DayNightManager_onDayEnded;
            }

            base.OnStopServer();
        }

        private OnlineEmployeeManager getEmployeeManager()
        {
            if (employeeManager == null)
            {
                employeeManager = FindObjectOfType<OnlineEmployeeManager>();
            }
            return employeeManager;
        }

        /// <summary>
        /// Pausing the clock while the store is closed holds the new day until confirmOpenStore
        /// resumes it.
        /// </summary>
        private void DayNightManager_onDayStarted()
        {
            dayEnded = false;
            if(!isStoreOpen())
            {
                Clock.ClockManager.getInstance().pause();
            }

            // The door is only pulsed once triggerCanOpenMarket has allowed the market.
            if (isCanOpenMarket() && !isStoreOpen())
            {
                highlightStoreDoor();
            }

            if(employeeManager != null && employeeManager.isAnyContractEnded())
            {
                showMessageEmployeeContractEnded();
            }
        }

        private void showMessageEmployeeContractEnded()
        {
            string title = "Employee Contract Expired".translate();
            string message = "Your employee's contract has expired. Please renew it via tablet.".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, "OK".translate(), null);
        }

        private bool isStoreOpen()
        {
            return Seed.Player.toHFS().isStoreOpen();
        }

        private bool isStoreSignOpen()
        {
            return Seed.Player.toHFS().isStoreSignOpen();
        }

        /// <summary>
        /// The sender must be a GameObject, or the cast throws; a later sender replaces any earlier
        /// player.
        /// </summary>
        private void onPlayerStarted(object _sender, EventArgs _e)
        {
            GameObject senderObject = (GameObject)_sender;
            player = senderObject.GetComponent<Aquaponics.Player.OnlinePlayer>();
        }

        private bool isCanOpenMarket()
        {
            return canOpenMarket;
        }

        /// <summary>
        /// If the day has ended or the store is already open, only the flag is set and the door
        /// waits for the next day start.
        /// </summary>
        public void triggerCanOpenMarket()
        {
            canOpenMarket = true;
            if(!dayEnded && !isStoreOpen())
            {
                highlightStoreDoor();
            }
        }
        
        /// <summary>
        /// Closing the sign also closes the market and sends customers home, and locking the sign
        /// stops the player from reopening it for the rest of the day.
        /// </summary>
        private void DayNightManager_onDayEnded()
        {
            dayEnded = true;
            if(isStoreOpen())
            {
                closeStoreSign();
                setInteractableStoreSign(false);
            }
        }

        public override void OnStartClient()
        {
            base.OnStartClient();

            nutrientMediator.OnTakeNutrient += NutrientMediator_onTakeNutrient;
            nutrientMediator.OnPutNutrient += NutrientMediator_onPutNutrient;

            boxToRackMediator.OnTakeBox += BoxToRackMediator_onTakeBox;
            boxToRackMediator.OnPutBox += BoxToRackMediator_onPutBox;
            boxToRackMediator.OnCommodityDeployedToRack += BoxToRackMediator_onCommodityDeployedToRack;
            // Makes this object receive the onStartHoldBoxObject family of callbacks further down.
            boxToRackMediator.setBoxObjectHoldListener(this);
            
            playerGrowbedMediator.OnTakeCommodity += PlayerGrowbedMediator_onTakeCommodity;

            if (storeDoorObject != null)
            {
                storeDoorObject.OnClickDoor += StoreDoor_onClickStoreDoor;
            }          

            if(storeSignObject != null)
            {
                storeSignObject.OnClickDoor += StoreSign_onClickStoreSign;
            }

            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.OnClickDoor += GreenhouseDoor_onClickGreenhouseDoor;
            }

            refreshTranslatedTexts();

            marketMain.OnAllCustomersGoingHome += MarketMain_onAllCustomersGoHome;

            // Restores the door and sign visuals from the stored open flags, so a client joining
            // mid-day sees the current state.
            updateMarketState();

            // Clicks on the harvest box dispenser arrive at onClick below.
            deployBoxObject.setInteractableObjectListener(this);
        }

        public override void OnStopClient()
        {
            nutrientMediator.OnTakeNutrient -= NutrientMediator_onTakeNutrient;
            nutrientMediator.OnPutNutrient -= NutrientMediator_onPutNutrient;

            boxToRackMediator.OnTakeBox -= BoxToRackMediator_onTakeBox;
            boxToRackMediator.OnPutBox -= BoxToRackMediator_onPutBox;
            boxToRackMediator.OnCommodityDeployedToRack -= BoxToRackMediator_onCommodityDeployedToRack;

            playerGrowbedMediator.OnTakeCommodity -= PlayerGrowbedMediator_onTakeCommodity;

            if (storeDoorObject != null)
            {
                storeDoorObject.OnClickDoor -= StoreDoor_onClickStoreDoor;
            }

            if (storeSignObject != null)
            {
                storeSignObject.OnClickDoor -= StoreSign_onClickStoreSign;
            }

            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.OnClickDoor -= GreenhouseDoor_onClickGreenhouseDoor;
            }

            marketMain.OnAllCustomersGoingHome -= MarketMain_onAllCustomersGoHome;

            base.OnStopClient();
        }

        private void updateMarketState()
        {
            // When the store is open the door shows open and the sign follows its own stored flag;
            // when it is closed, both are shown closed.
            if (isStoreOpen())
            {
                openStoreDoor();
                setInteractableStoreSign(true);
                if (isStoreSignOpen())
                {
                    openStoreSign();
                }
                else
                {
                    closeStoreSign();
                }
            }
            else
            {
                closeStoreDoor();
                closeStoreSign();
            }
        }

        private void MarketMain_onAllCustomersGoHome()
        {
            // Only the final departure after day end prompts the player; departures during the day
            // do nothing here.
            if(dayEnded)
            {
                notifyToContinueNextDay();
            }
        }
       
        private void notifyToContinueNextDay()
        {
            NotificationView.getInstance().showNotification(("You can continue to the next day by clicking the store door.").translate(), true);
            highlightStoreDoor();
        }

        /// <summary>
        /// An open door closes the day only after every customer has left. A closed door opens the
        /// store during the day, but after day end it continues to the next day, because the
        /// day-ended handler closes only the sign.
        /// </summary>
        private void StoreDoor_onClickStoreDoor()
        {
            if (storeDoorObject.isOpen())
            {
                if(marketMain.isAllCustomersGoingHome())
                {
                    showConfirmationCloseStore();
                }
                else
                {
                    showNotificationCannotCloseMarket();
                }
            }
            else
            {
                if (!dayEnded)
                {
                    showConfirmationOpenStore();
                }
                else
                {
                    showConfirmationCloseStore();
                }
            }
        }

        private void showConfirmationOpenStore()
        {
            string title = "Open Store".translate();
            string message = "Do you want to open the store?".translate();
            GlobalConfirmationView.getInstance().showConfirmation(title, message, confirmOpenStore, null);
        }

        /// <summary>
        /// The door is locked right after opening so it cannot be clicked again until it is
        /// highlighted for closing.
        /// </summary>
        private void confirmOpenStore()
        {
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Zdep");
            setInteractableStoreDoor(false);
            setInteractableStoreSign(true);
            openStoreDoor();
            openStoreSign();
            // Undoes the clock pause made at day start.
            Clock.ClockManager.getInstance().resume();
            OnOpenStore?.Invoke();
        }

        private void showNotificationCannotCloseMarket()
        {
            NotificationView.getInstance().showNotification(("Please wait until all customer go home.").translate());
        }

        private void showConfirmationCloseStore()
        {
            string title = "Continue Next Day".translate();
            string message = "Do you want to continue to the next day?".translate();
            GlobalConfirmationView.getInstance().showConfirmation(title, message, confirmCloseStore, null);
        }

        /// <summary>
        /// Customers are removed and rack reservations reset before the doors close, and contract
        /// days drop once for each confirmed day before the report is shown.
        /// </summary>
        private void confirmCloseStore()
        {
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_Zdep");
            marketMain.server_removeAllNpcs();
            marketMain.resetInvalidRackWithCustomer();
            setInteractableStoreDoor(false);
            setInteractableStoreSign(false);
            closeStoreDoor();
            closeStoreSign();
            if (employeeManager != null)
            {
                employeeManager.server_decreaseContractDays();
            }
            dailyReportMediator.showDailyReport();
            OnConfirmCloseStore.Invoke();
        }

        /// <summary>
        /// The sign can only be toggled while the store door is open.
        /// </summary>
        private void StoreSign_onClickStoreSign()
        {
            if (storeDoorObject.isOpen())
            { 
                if (storeSignObject.isOpen())
                {
                    closeStoreSign();
                }
                else
                {
                    openStoreSign();
                }
            }
        }

        /// <summary>
        /// The stored sign flag, the sign's visual and the market's open state are changed
        /// together, and nothing changes when the sign reference is missing.
        /// </summary>
        private void openStoreSign()
        {
            if (storeSignObject != null)
            {
                Seed.Player.toHFS().setStoreSignOpen(true);
                storeSignObject.openDoor();
                marketMain.openMarket();
            }
        }

        /// <summary>
        /// Besides closing the market, every customer is sent home, which later raises
        /// OnAllCustomersGoingHome.
        /// </summary>
        private void closeStoreSign()
        {
            if (storeSignObject != null)
            {
                Seed.Player.toHFS().setStoreSignOpen(false);
                storeSignObject.closeDoor();
                marketMain.closeMarket();
                marketMain.sendAllCustomersToHome();
            }
        }

        private void setInteractableStoreSign(bool _interactable)
        {
            if (storeSignObject == null)
            {
                return;
            }
            storeSignObject.setInteractable(_interactable);
        }

        private void openStoreDoor()
        {
            if (storeDoorObject == null)
            {
                return;
            }
            Seed.Player.toHFS().setStoreOpen(true);
            storeDoorObject.openDoor();
        }

        public void closeStoreDoor()
        {
            if (storeDoorObject == null)
            {
                return;
            }
            Seed.Player.toHFS().setStoreOpen(false);
            storeDoorObject.closeDoor();
        }
        /// <summary>
        /// Locking the door also removes any pulse left by highlightStoreDoor.
        /// </summary>
        private void setInteractableStoreDoor(bool _interactable)
        {
            if (storeDoorObject == null)
            {
                return;
            }
            storeDoorObject.setInteractable(_interactable);
            if (!_interactable)
            {
                unhighlightStoreDoor();
            }
        }

        /// <summary>
        /// Highlighting also makes the door clickable, which is how a locked door is reopened for
        /// the player.
        /// </summary>
        public void highlightStoreDoor()
        {
            if (storeDoorObject != null)
            {
                storeDoorObject.setInteractable(true);
                storeDoorObject.activatePulse();
            }
        }

        private void unhighlightStoreDoor()
        {
            if (storeDoorObject != null)
            {
                storeDoorObject.removePulse();
            }
        }

        private void GreenhouseDoor_onClickGreenhouseDoor()
        {
            showConfirmationOpenGreenhouse();
        }

        /// <summary>
        /// The balance is checked only when the player confirms. For example, a balance of 800
        /// against the cost of 1000 shows the not-enough message and deducts nothing.
        /// </summary>
        private void showConfirmationOpenGreenhouse()
        {
            int greenhouseCost = 1000;
            string title = "Open Greenhouse".translate();
            string message = "Do you want to open the greenhouse for {COST}?".translate().Replace("{COST}", StringUtil.getFormattedMoney(greenhouseCost));
            GlobalConfirmationView.getInstance().showConfirmation(title, message, () =>
            {
                if(Seed.Player.toHFS().getMoney() >= greenhouseCost)
                {
                    Seed.Player.toHFS().updateMoney(-1 * greenhouseCost);
                    DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney");
                    showMessageOpenGreenhouse();
                }
                else
                {
                    showMessageBalanceNotEnough();
                }
            }, null);
        }

        private void showMessageOpenGreenhouse()
        {
            string title = "Open Greenhouse".translate();
            string message = "Greenhouse opened.".translate();
            string buttonText = "OK".translate();
            // OnOpenGreenhouse fires only after the player dismisses the success message, not at
            // the moment of payment.
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, buttonText, () => {
                OnOpenGreenhouse?.Invoke();
            });
        }

        private void showMessageBalanceNotEnough()
        {
            string title = "Open Greenhouse".translate();
            string message = "Your balance is not enough.".translate();
            string buttonText = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, buttonText, null);
        }

        private void PlayerGrowbedMediator_onTakeCommodity(BoxObject _boxObject, Commodity.CommodityTransient _commodityTransient)
        {
            // A commodity taken from a growbed goes into the box it was taken with.
            boxToRackMediator.addCommodityToBox(_boxObject, _commodityTransient);
        }

        private void BoxToRackMediator_onTakeBox(IBoxObject _boxObject)
        {
            // Take and put events arrive for every player's boxes; only boxes owned by this
            // client's local player change the panel.
            if (_boxObject == null || _boxObject.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            playerGrowbedMediator.updateInteractionModeByBox(_boxObject);
            showBoxInfoUI(_boxObject);
            // The listener is added on take and removed on put, so onBoxTransientChanged refreshes
            // the panel only while the box is held.
            _boxObject.addListenerBoxTransientChanged(this);
        }

        private void BoxToRackMediator_onPutBox(IBoxObject _boxObject)
        {
            if (_boxObject == null || _boxObject.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            _boxObject.removeListenerBoxTransientChanged(this);
            playerGrowbedMediator.updateInteractionModeByBox(null);
            hideBoxInfoUI();
        }

        public void onBoxTransientChanged(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _transient, IBoxObject _boxObject)
        {
            if (_boxObject.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            updateBoxInfoUI(_boxObject);
        }

        private void NutrientMediator_onTakeNutrient(Nutrient.INutrientObject _object)
        {
            if (_object == null || _object.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            showNutrientInfoUI(_object);
            playerGrowbedMediator.updateInteractionModeByNutrient(_object);
            // Subscribed only while the nutrient is held; onPutNutrient removes the same handler.
            _object.OnTransientChanged += NutrientObject_OnTransientChanged;
        }

        private void NutrientMediator_onPutNutrient(Nutrient.INutrientObject _object)
        {
            if (_object == null || _object.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            _object.OnTransientChanged -= NutrientObject_OnTransientChanged;
            playerGrowbedMediator.updateInteractionModeByNutrient(null);
            // Nutrients use the same info view as boxes, so putting one down hides the box panel.
            hideBoxInfoUI();
        }

        private void NutrientObject_OnTransientChanged(ITransient transient, Nutrient.INutrientObject _object)
        {
            if (_object.getOwner() != NetworkClient.localPlayer)
            {
                return;
            }
            updateNutrientInfoUI(_object);
        }
        
        private void showNutrientInfoUI(Nutrient.INutrientObject _nutrientObject)
        {
            Aquaponics.BoxInfo.BoxInfoView boxInfoView = getBoxInfoView();
            if(boxInfoView != null)
            {
                updateNutrientInfoUI(_nutrientObject);
                boxInfoView.show();
            }
        }

        private void updateNutrientInfoUI(Nutrient.INutrientObject _nutrientObject)
        {
            Aquaponics.BoxInfo.BoxInfoView boxInfoView = getBoxInfoView();
            if (boxInfoView == null)
            {
                return;
            }
            // A missing or empty nutrient, or a count of zero, shows "Empty Nutrient"; otherwise a
            // count of 4 shows the translated name followed by " (x4)".
            if(_nutrientObject != null && !_nutrientObject.getTransient().isNutrientEmpty())
            {
                int itemId = _nutrientObject.getTransient().getPersistentId();

                Nutrient.DatabaseNutrient dbNutrient = nutrientMediator.NutrientManager.getDatabaseNutrient();
                Sprite icon = dbNutrient.getIconSprite(itemId);
                string itemName = dbNutrient.getName(itemId).translate();
                int count = _nutrientObject.getTransient().getNutrientCount();
                if (count > 0)
                {
                    boxInfoView.updateView(itemName.translate() + string.Format(" (x{0})", count), icon);
                }
                else
                {
                    boxInfoView.setEmptyView("Empty Nutrient");
                }   
            }
            else
            {
                boxInfoView.setEmptyView("Empty Nutrient");
            }
        }

        private void showBoxInfoUI(IBoxObject _boxObject)
        {
            Aquaponics.BoxInfo.BoxInfoView boxInfoView = getBoxInfoView();
            if (boxInfoView != null)
            {
                updateBoxInfoUI(_boxObject);
                boxInfoView.show();
            }
        }

        private void hideBoxInfoUI()
        {
            Aquaponics.BoxInfo.BoxInfoView boxInfoView = getBoxInfoView();
            if (boxInfoView != null)
            {
                boxInfoView.hide();
            }
        }

        /// <summary>
        /// A null box or a commodity id of -1 means no icon and an "Empty box" name. The text shows
        /// item count over capacity, for example " (3/10)". Only Harvest and Container boxes with a
        /// commodity add a second, smaller line for Special or Regular quality. An empty count
        /// keeps the text but uses the empty layout.
        /// </summary>
        private void updateBoxInfoUI(IBoxObject _boxObject)
        {
            Aquaponics.BoxInfo.BoxInfoView boxInfoView = getBoxInfoView();
            if (boxInfoView == null)
            {
                return;
            }

            int itemId = _boxObject != null ? _boxObject.getTransient().getCommodityId() : -1;
            Sprite icon = itemId != -1 ? databaseCommodity.getIcon(itemId) : null;
            string itemName = itemId != -1 ? databaseCommodity.getCommodityName(itemId).translate() : "Empty box".translate();
            int count = _boxObject != null ? _boxObject.getTransient().getSubItems().Count : 0;

            if (_boxObject != null)
            {
                string specialInfo = "";
                ECommodityType commodityType = _boxObject.getCommodityType();

                int maxStorage;
                // A box with no commodity type takes its capacity from the sell storage holding
                // the most objects, or 0 when there is none.
                if (commodityType == ECommodityType.None)
                {
                    ISellStorage nonEmptyStorage = _boxObject.getSellStorageWithMostObject();
                    maxStorage = nonEmptyStorage != null ? nonEmptyStorage.getMaxStorageCount() : 0;
                }
                else
                { 
                    maxStorage = _boxObject.getMaxStorageCount(commodityType);
                }

                EBoxType boxType = _boxObject.getTransient().getBoxType();
                if (boxType == EBoxType.Harvest || boxType == EBoxType.Container)
                {
                    if (commodityType != ECommodityType.None)
                    {
                        specialInfo = "\n<size=14>" + (_boxObject.getTransient().isCarryingSpecial() ? "Special Quality".translate() : "Regular Quality".translate()) + "</size>";
                    }
                }

                string boxInfoText = itemName.translate() + string.Format(" ({0}/{1})", count, maxStorage) + specialInfo;
                if (count > 0)
                {
                    boxInfoView.updateView(boxInfoText, icon);
                }
                else
                {
                    boxInfoView.setEmptyView(boxInfoText);
                }
            }
            else
            {
                boxInfoView.setEmptyView("Empty box");
            }
        }

        /// <summary>
        /// The first call creates the view from the prefab, so every show, update and hide goes
        /// through this method rather than the field.
        /// </summary>
        private Aquaponics.BoxInfo.BoxInfoView getBoxInfoView()
        {
            if (boxInfoView == null)
            {
                boxInfoView = Instantiate(boxInfoViewPrefab);
            }
            return boxInfoView;
        }

        private void BoxToRackMediator_onCommodityDeployedToRack(int _idCommodity, IRackObject _rackObject)
        {
            OnCommodityDeployedToRack?.Invoke(_idCommodity, _rackObject);
        }

        public void openGreenhouseDoor()
        {
            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.openDoor();
            }
        }

        public void closeGreenhouseDoor()
        {
            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.closeDoor();
            }
        }

        private void setInteractableGreenhouseDoor(bool _interactable)
        {
            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.setInteractable(_interactable);
            }
        }

        public void highlightGreenhouseDoor()
        {
            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.setInteractable(true);
                greenhouseDoorObject.activatePulse();
            }
        }

        /// <summary>
        /// The door is locked once the greenhouse itself is unlocked, so the purchase prompt cannot
        /// be reached again.
        /// </summary>
        public void activateGreenhouse()
        {
            if (greenhouseObject != null)
            {
                setInteractableGreenhouseDoor(false);
                greenhouseObject.unlockObject();
            }
        }

        public void deactivateGreenhouse()
        {
            if (greenhouseObject != null)
            {
                greenhouseObject.lockObject();
            }
        }

        /// <summary>
        /// Focus changes need no handling here; these methods exist for
        /// IInteractableObjectListener.
        /// </summary>
        public void onFocus(float _distance)
        {
        }

        public void onLostFocus()
        {
        }

        /// <summary>
        /// Every interaction type on the dispenser deploys a harvest box.
        /// </summary>
        public void onClick(EInteractionType _interactionType)
        {
            onDeployNewHarvestBox();
        }

        /// <summary>
        /// The taking-box flag stops repeated clicks from deploying a second box before the first
        /// arrives. Because isPlayerCarryingObject returns true for a null player, player is never
        /// null by the time setTakingBox is called.
        /// </summary>
        private void onDeployNewHarvestBox()
        {
            if(player != null && player.isTakingBox())
            {
                return;
            }

            if(isPlayerCarryingObject())
            {
                NotificationView.getInstance().showNotification("Drop the item you are carrying first.".translate());
                return;
            }

            // The first harvest box id in the database is used; if there is none, nothing is
            // deployed.
            List<int> idHarvestBoxes = databaseBox.getIdBoxesByType(EBoxType.Harvest);
            if (idHarvestBoxes.Count > 0)
            {
                player.setTakingBox(true);
                boxToRackMediator.deployHarvestBox(idHarvestBoxes[0], -1, ECommodityType.None, NetworkClient.localPlayer);
            }          
        }

        private bool isPlayerCarryingObject()
        {
            // Before a local player has started, the player is treated as carrying something,
            // which blocks deploying.
            if(player == null)
            {
                return true;
            }
            else
            {
                return player.getCharacter().getCarryingEquipment() != null;
            }
        }

        /// <summary>
        /// Uses the same first-harvest-id rule as deployment, and returns -1 when the database has
        /// no harvest box.
        /// </summary>
        public int getHarvestBoxPersistentId()
        {
            List<int> idHarvestBoxes = databaseBox.getIdBoxesByType(EBoxType.Harvest);
            if (idHarvestBoxes.Count > 0)
            {
                return idHarvestBoxes[0];
            }
            else
            {
                return -1;
            }
        }

        public string getFocusedMessage()
        {
            return FocusItemInteraction.OverlayInfoCreator.getClickToGetNewHarvestBox();
        }

        /// <summary>
        /// _indexBoxPoint must be a valid index into initBoxPoints, and _numPerRow must not be zero
        /// because i % _numPerRow would throw. Box i moves i % _numPerRow steps of _rowSpacing
        /// along the anchor's forward and floor(i / _numPerRow) steps of _colSpacing along its
        /// right. With the defaults, box 0 sits at the anchor, box 1 at -0.5 forward, box 2 at 0.6
        /// right, and box 3 at 0.6 right and -0.5 forward.
        /// </summary>
        public void deployFilledHarvestBoxes(List<int> _idCommodities, int _indexBoxPoint = 0, int _numPerRow = 2, float _rowSpacing = -0.5f, float _colSpacing = 0.6f)
        {
            List<int> idHarvestBoxes = databaseBox.getIdBoxesByType(EBoxType.Harvest);
            if (idHarvestBoxes.Count > 0)
            {
                int boxId = idHarvestBoxes[0];

                Vector3 pos = initBoxPoints[_indexBoxPoint].position;
                Quaternion rot = initBoxPoints[_indexBoxPoint].rotation;

                for (int i = 0; i < _idCommodities.Count; i++)
                {
                    Vector3 colOffset = initBoxPoints[_indexBoxPoint].right * _colSpacing * Mathf.FloorToInt(i / (float)_numPerRow);
                    Vector3 rowOffset = initBoxPoints[_indexBoxPoint].forward * _rowSpacing * (i % _numPerRow);
                    Vector3 newPos = pos + colOffset + rowOffset;
                    boxToRackMediator.deployPlacedHarvestBox(newPos, rot, boxId, _idCommodities[i]);
                }
            }
        }

        public Vector3 getNewHarvestBoxPosition()
        {
            return deployBoxObject.transform.position;
        }

        public Transform getRandomPutHarvestBoxTransform()
        {
            // Each call hands out the deploy point's next spot in turn, so successive boxes are
            // spread out.
            return harvestBoxDeployPoint.getRoundRobinDeployPoint();
        }

        /// <summary>
        /// Also called at client start, so the door names are translated before any language change
        /// arrives.
        /// </summary>
        public void refreshTranslatedTexts()
        {
            if (storeDoorObject != null)
            {
                storeDoorObject.setDoorName("the Store".translate());
            }

            if (storeSignObject != null)
            {
                storeSignObject.setDoorName("the Store".translate());
            }

            if (greenhouseDoorObject != null)
            {
                greenhouseDoorObject.setDoorName("the Greenhouse".translate());
            }
        }

        /// <summary>
        /// A harvest box whose stored position lies within 0.01 units of the dispenser is moved to
        /// the next round-robin deploy spot, so new boxes do not pile up on the dispenser. Other
        /// box types and positions are returned unchanged.
        /// </summary>
        public BoxTransient modifyBoxTransientData(BoxTransient _boxTransient)
        {
            if (_boxTransient.getBoxType() == EBoxType.Harvest)
            {
                Vector3 originPosition = _boxTransient.getPosition();
                Vector3 newHarvestBoxPosition = getNewHarvestBoxPosition();
                if (Vector3.Distance(originPosition, newHarvestBoxPosition) < 0.01f)
                {
                    Transform t = getRandomPutHarvestBoxTransform();
                    _boxTransient.setPosition(t.position);
                    _boxTransient.setRotation(t.rotation);
                }
            }
            return _boxTransient;
        }

        /// <summary>
        /// Returns the closest move point, keeping the first one on ties; with an empty list the
        /// given position comes back unchanged.
        /// </summary>
        public Vector3 getNearestMoveBoxPosition(Vector3 _seedBoxPosition)
        {
            float nearestDistance = float.MaxValue;
            Vector3 nearestPosition = _seedBoxPosition;
            foreach (Transform t in moveBoxPoints)
            {
                float distance = Vector3.Distance(t.position, _seedBoxPosition);
                if (distance < nearestDistance)
                {
                    nearestPosition = t.position;
                    nearestDistance = distance;
                }
            }
            return nearestPosition;
        }

        public void onStartHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            string message = "Collecting boxes...".translate();
            playerGrowbedMediator.showHoldProgress(message);
        }

        /// <summary>
        /// The normalized percentage is passed through unchanged to drive the hold progress bar.
        /// </summary>
        public void onUpdateHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType, float _normalizedPercentage)
        {
            playerGrowbedMediator.updateHoldProgress(_normalizedPercentage);
        }

        /// <summary>
        /// A completed hold hides the progress bar and then gathers boxes holding the same
        /// commodity as the held one.
        /// </summary>
        public void onPerformHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            playerGrowbedMediator.hideHoldProgress();
            boxToRackMediator.collectBoxesWithSameCommodity(_boxObject);
        }

        public void onCancelHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType)
        {
            playerGrowbedMediator.hideHoldProgress();
        }
    }
}
