/*
 * Bridges game events to a plot tree of story objectives and maps plot status changes back onto
 * game actions. Once activatePlotTree has loaded the database and registered the action
 * implementers, handlers for store, cashier, growbed, rack, money, nutrient and daily report
 * events each write a kebab-case completion variable, then fire the matching action-to-do name,
 * always in that order. The plot tree calls back through onPlotKeyActivated, onPlotKeyCompleted
 * and onPlotKeyClaimed, which open doors, show dialogs, hire the cashier, autosave and finally
 * show an end-of-content dialog. The single plotTreeSystem reference is shared by every handler
 * and stays null until activation.
 */
using System;
using System.Collections.Generic;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Cashier;
using Aquaponics.Commodity;
using Aquaponics.FarmStore;
using Aquaponics.Market;
using Aquaponics.Objective;
using Aquaponics.ObjectivePlotTree;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Aquaponics.Rack;
using Aquaponics.Rack.Data;
using Aquaponics.SaveLoad;
using Assets.Quantum.Utils;
using Hydroponic.DailyReport;
using RENNOVIA.UI.Notification;
using RENNOVIA.utils;
using Newtonsoft.Json.Linq;
using Nutrient.Mediator;
using QFSW.QC;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using Quantum.Seed.Modules.Sound;
using Quantum.Seed.Modules.Tracker;
using Quantum.UI.Confirmation;
using UnityEngine;

namespace Aquaponics.PlotTreeMediator
{
    /// <summary>
    /// Scene singleton that listens to several game mediators and to the plot tree at once; it must
    /// be activated through activatePlotTree before any handler or claim runs, because every path
    /// goes through plotTreeSystem.
    /// </summary>
    public class PlotTreeMediatorHFS : MonoObject, IPlotTreeSubscriber, IPaymentToCashierListener,
        IPlayerGrowbedMediatorSubscriber, IPlayerInteractableRackMediatorSubscriber, IHFSPlayerMoneySubscriber
    {
        /// <summary>
        /// Plot definitions that are loaded asynchronously and handed to the plot tree system
        /// during activation.
        /// </summary>
        [SerializeField]
        private PlotTreeDatabase plotTreeDatabase;

        /// <summary>
        /// Receives this object as a payment listener, and is also used to hire the cashier and
        /// move the player when the cashier plot is claimed.
        /// </summary>
        [SerializeField]
        private PaymentToCashierMediator paymentToCashierMediator;

        [SerializeField]
        private MarketMain marketMain;

        [SerializeField]
        private FarmStoreMediator farmStoreMediator;

        [SerializeField]
        private PlayerGrowbedMediator playerGrowbedMediator;

        [SerializeField]
        private PlayerInteractableRackMediator playerInteractableRackMediator;

        [SerializeField]
        private DatabaseCommodity databaseCommodity;

        [SerializeField]
        private DatabaseAquaponicsGrowbed databaseGrowbed;

        [SerializeField]
        private DatabaseRack rackDatabase;

        [SerializeField]
        private ObjectiveView objectiveView;

        /// <summary>
        /// Sprite handed to the UI action implementer during activation.
        /// </summary>
        [SerializeField]
        private Sprite testAndrewPhoto;

        /// <summary>
        /// Second sprite handed to the UI action implementer during activation.
        /// </summary>
        [SerializeField]
        private Sprite testBryanPhoto;

        /// <summary>
        /// Commodity type names passed as plot variable parameters and rack type filters, chosen by
        /// the plant or fish checks in the database.
        /// </summary>
        private const string FISH_KEY = "fish";
        private const string PLANT_KEY = "plant";

        /// <summary>
        /// Set in activatePlotTree from the PlotTreeSystem singleton; until then it is null, and
        /// every variable or action call would fail.
        /// </summary>
        private IPlotTreeSystem plotTreeSystem;

        /// <summary>
        /// Set by the first instance that wakes and cleared again in OnDestroy.
        /// </summary>
        private static PlotTreeMediatorHFS __instance;
        /// <summary>
        /// Page that the demo completion dialog opens when the player presses its confirm button.
        /// </summary>
        internal const string URL_STORE_PAGE = "https://store.steampowered.com/app/3152540?utm_source=demo_completed&utm_campaign=demo_game";

        /// <summary>
        /// Returns the registered instance, or if none is registered yet, searches the scene for
        /// one and caches it; this can still return null if the scene has none.
        /// </summary>
        public static PlotTreeMediatorHFS getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<PlotTreeMediatorHFS>();
            }

            return __instance;
        }

        /// <summary>
        /// Keeps the first instance and destroys the game object of any later one, so only one
        /// mediator feeds the plot tree.
        /// </summary>
        private void initSingleton()
        {
            if (__instance == null)
            {
                __instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void removeSingleton()
        {
            __instance = null;
        }

        /// <summary>
        /// Registers the singleton on Awake, so getInstance works before activatePlotTree runs.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
            initSingleton();
        }

        /// <summary>
        /// Plays the objective-complete sound and asks the plot tree to claim the key; a successful
        /// claim comes back through onPlotKeyClaimed.
        /// </summary>
        public void claim(string _key)
        {
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/ObjectiveComplete", 1f, true, false);
            plotTreeSystem.claim(_key, null, null);
        }

        /// <summary>
        /// Async void, so callers cannot await it, and any exception after the await is not
        /// returned to the caller; code that needs the plot tree must not run until this has passed
        /// the assignment below.
        /// </summary>
        public async void activatePlotTree()
        {
            // The database has to finish loading before init, because init receives it.
            await plotTreeDatabase.load();

            plotTreeSystem = Singleton<PlotTreeSystem>.getInstance();
            plotTreeSystem.init(plotTreeDatabase);
            plotTreeSystem.addSubscriber(this);

            // Subscribes only after plotTreeSystem is assigned, because every event handler writes
            // through it.
            subscribeAllManagers();

            // Action implementers are registered before start, so they are all in place when the
            // tree begins.
            plotTreeSystem.addActionImplementer(new DebugPlotActionImplementer());
            plotTreeSystem.addActionImplementer(new FarmStorePlotActionImplementer(marketMain, farmStoreMediator, databaseCommodity));
            var uIPlotActionImplementer = new UIPlotActionImplementer();
            uIPlotActionImplementer.setTestAndrewPhoto(testAndrewPhoto);
            uIPlotActionImplementer.setTestBryanPhoto(testBryanPhoto);
            // The UI implementer raises these events when the player accepts a license dialog; the
            // handlers turn them into plot variables.
            uIPlotActionImplementer.OnHydroponicsLicenseAccepted += OnHydroponicsLicenseAccepted;
            uIPlotActionImplementer.OnAquaponicsLicenseAccepted += OnAquaponicsLicenseAccepted;
            plotTreeSystem.addActionImplementer(uIPlotActionImplementer);
            plotTreeSystem.start();

            // Runs after start, so the status queries below read the tree state loaded from the
            // database and restore scene objects such as doors, the greenhouse and the cashier.
            checkOnLoadGame();

            // The objective UI mediator gets the same plot tree and the view before its init, so
            // it reads from the already-started system.
            ObjectivePlotTreeMediator.setPlotTreeSystem(plotTreeSystem);
            ObjectivePlotTreeMediator.setObjectiveView(objectiveView);
            DDOLSingleton<ObjectivePlotTreeMediator>.getInstance().init();
        }

        /// <summary>
        /// Replays the scene effects of plots already reached in a loaded game; the store door
        /// check comes before NPC deployment, so the market is allowed to open before customers are
        /// sent.
        /// </summary>
        private void checkOnLoadGame()
        {
            checkStoreDoorOpened();
            checkGreenhouseActivated();
            checkNpcStartDeployed();
            checkHireCashierNpc();
        }

        /// <summary>
        /// Uses the OpenStore plot and not a plot of its own: customer NPCs start only once that
        /// plot is claimed, while the door check accepts any status past Inactive.
        /// </summary>
        private void checkNpcStartDeployed()
        {
            // Converts the enum name to the tree's key form, for example OpenStore becomes
            // open-store.
            var plotKey = StringUtil.convertPascalToKebabCase(EPlotKey.OpenStore.ToString());
            var status = plotTreeSystem.getStatus(plotKey);
            if (status == EPlotStatus.Claimed)
            {
                marketMain.server_startDeployNpc();
            }
        }

        private void checkStoreDoorOpened()
        {
            var plotKey = StringUtil.convertPascalToKebabCase(EPlotKey.OpenStore.ToString());
            var status = plotTreeSystem.getStatus(plotKey);
            // Any status past Inactive means the open-store objective has been reached, so the market
            // may open. NPC deployment below waits for Claimed.
            if (status != EPlotStatus.Inactive)
            {
                farmStoreMediator.triggerCanOpenMarket();
            }
        }

        /// <summary>
        /// Completed and Claimed both count as activated; Active only shows a closed, highlighted
        /// door; Inactive does nothing.
        /// </summary>
        private void checkGreenhouseActivated()
        {
            var plotKey = StringUtil.convertPascalToKebabCase(EPlotKey.OpenGreenhouse.ToString());
            var status = plotTreeSystem.getStatus(plotKey);

            if (status == EPlotStatus.Completed || status == EPlotStatus.Claimed)
            {
                onCompleteActivateGreenhouse();
            }
            else if (status == EPlotStatus.Active)
            {
                farmStoreMediator.closeGreenhouseDoor();
                farmStoreMediator.highlightGreenhouseDoor();
            }
        }

        /// <summary>
        /// When claimed, the cashier is hired again on load; when still Active, the plot is
        /// completed at once instead of waiting for the activation dialog.
        /// </summary>
        private void checkHireCashierNpc()
        {
            var plotKey = StringUtil.convertPascalToKebabCase(EPlotKey.HireCashier.ToString());
            var status = plotTreeSystem.getStatus(plotKey);
            if (status == EPlotStatus.Claimed)
            {
                paymentToCashierMediator.hireCashier();
            }
            else if (status == EPlotStatus.Active)
            {
                autoCompleteHireCashier();
            }
        }

        /// <summary>
        /// Called when the player confirms the build-greenhouse message; the flag is set to 1
        /// before the action fires, so the tree sees the new value when it evaluates.
        /// </summary>
        private void triggerBuildGreenhouse()
        {
            setVariable(EPlotCompleteVariable.GreenhouseBuilt.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.BuildGreenhouse.ToString());
        }

        /// <summary>
        /// Same pattern as the other event handlers: set the completion flag to 1, then fire the
        /// action name so the tree checks the plot.
        /// </summary>
        private void OnHydroponicsLicenseAccepted()
        {
            setVariable(EPlotCompleteVariable.HydroponicsLicenseAccepted.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.AcceptHydroponicsLicense.ToString());
        }

        private void OnAquaponicsLicenseAccepted()
        {
            setVariable(EPlotCompleteVariable.AquaponicsLicenseAccepted.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.AcceptAquaponicsLicense.ToString());
        }

        /// <summary>
        /// Detaches everything first, so calling activation again does not attach the event
        /// handlers twice.
        /// </summary>
        private void subscribeAllManagers()
        {
            unsubscribeAllManagers();
            farmStoreMediator.OnOpenStore += FarmStoreMediator_onOpenStore;
            farmStoreMediator.OnOpenGreenhouse += FarmStoreMediator_onOpenGreenhouse;
            farmStoreMediator.OnCommodityDeployedToRack += FarmStoreMediator_onCommodityDeployedToRack;
            farmStoreMediator.OnConfirmCloseStore += FarmStoreMediator_onConfirmCloseStore;
            paymentToCashierMediator.addPaymentToCashierListener(this);
            playerGrowbedMediator.addSubscriber(this);
            playerInteractableRackMediator.addSubscriber(this);
            // Money changes come back through onHFSPlayerMoneyChanged and update the balance
            // variable.
            Seed.Player.toHFS().subscribeMoneyUpdate(this);
            marketMain.OnRackPriceUpdated += MarketMain_onRackPriceUpdated;

            // The nutrient mediator may not exist in the scene, so it is checked before
            // subscribing.
            var nutrientMediator = NutrientMediator.getInstance();
            if (nutrientMediator)
            {
                nutrientMediator.OnNutrientBought += NutrientMediator_OnNutrientBought;
            }

            DailyReportManager.getInstance().OnTodayMetricsUpdated += DailyReportManager_onTodayMetricsUpdated;
        }

        /// <summary>
        /// Reads the running totals from the report manager instead of using _value, and sets them
        /// as absolute values; report types other than income and commodities sold are ignored.
        /// </summary>
        private void DailyReportManager_onTodayMetricsUpdated(EnumDailyReport _dailyReport, int _value)
        {
            switch (_dailyReport)
            {
                case EnumDailyReport.INCOME:
                    setVariable(EPlotCompleteVariable.IncomeToday.toKebabCase(), DailyReportManager.getInstance().getIncomeToday());
                    triggerAction(EPlotActionToDo.GetIncomeToday.ToString());
                    break;
                case EnumDailyReport.COMMODITY_SOLD:
                    var commoditySoldToday = DailyReportManager.getInstance().getCommoditySoldToday();
                    setVariable(EPlotCompleteVariable.CommoditySoldToday.toKebabCase(), commoditySoldToday);
                    triggerAction(EPlotActionToDo.SellCommodityToday.ToString());
                    break;
            }
        }

        /// <summary>
        /// Each source is null-checked, so this is usable both before subscribing and during
        /// destruction, when some references may already be gone.
        /// </summary>
        private void unsubscribeAllManagers()
        {
            if (playerGrowbedMediator != null)
            {
                playerGrowbedMediator.removeSubscriber(this);
            }

            if (playerInteractableRackMediator != null)
            {
                playerInteractableRackMediator.removeSubscriber(this);
            }

            if (farmStoreMediator != null)
            {
                farmStoreMediator.OnOpenStore -= FarmStoreMediator_onOpenStore;
                farmStoreMediator.OnOpenGreenhouse -= FarmStoreMediator_onOpenGreenhouse;
                farmStoreMediator.OnCommodityDeployedToRack -= FarmStoreMediator_onCommodityDeployedToRack;
                farmStoreMediator.OnConfirmCloseStore -= FarmStoreMediator_onConfirmCloseStore;
            }

            if (paymentToCashierMediator != null)
            {
                paymentToCashierMediator.removePaymentToCashierListener(this);
            }

            if (marketMain != null)
            {
                marketMain.OnRackPriceUpdated -= MarketMain_onRackPriceUpdated;
            }

            // Checks that the instance exists instead of calling getInstance, which could create
            // or look up a manager during teardown.
            if (DailyReportManager.isInstanceExists())
            {
                DailyReportManager.getInstance().OnTodayMetricsUpdated -= DailyReportManager_onTodayMetricsUpdated;
            }

            var nutrientMediator = NutrientMediator.getInstance();
            if (nutrientMediator)
            {
                nutrientMediator.OnNutrientBought -= NutrientMediator_OnNutrientBought;
            }
        }

        /// <summary>
        /// Counts one purchase per event, with the nutrient key as parameter, so a plot can ask for
        /// a specific nutrient.
        /// </summary>
        private void NutrientMediator_OnNutrientBought(int _nutrientPersistentId, string _nutrientKey)
        {
            var lsParam = new List<string> { _nutrientKey };
            increaseVariable(EPlotCompleteVariable.NutrientBought.toKebabCase(), 1, lsParam);
            triggerAction(EPlotActionToDo.BuyNutrient.ToString());
        }

        private void FarmStoreMediator_onOpenStore()
        {
            setVariable(EPlotCompleteVariable.StoreDoorClicked.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.ClickStoreDoor.ToString());
        }

        private void FarmStoreMediator_onOpenGreenhouse()
        {
            setVariable(EPlotCompleteVariable.GreenhouseOpened.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.OpenGreenhouse.ToString());
        }

        /// <summary>
        /// Closing the store resets today's income and sold counters to 0 and fires both actions,
        /// so plots that count per day start over from zero.
        /// </summary>
        private void FarmStoreMediator_onConfirmCloseStore()
        {
            setVariable(EPlotCompleteVariable.IncomeToday.toKebabCase(), 0);
            triggerAction(EPlotActionToDo.GetIncomeToday.ToString());

            setVariable(EPlotCompleteVariable.CommoditySoldToday.toKebabCase(), 0);
            triggerAction(EPlotActionToDo.SellCommodityToday.ToString());
        }

        /// <summary>
        /// Counts placements, not distinct racks; two deployments to the same rack add 2.
        /// </summary>
        private void FarmStoreMediator_onCommodityDeployedToRack(int _idCommodity, IRackObject _rackObject)
        {
            increaseVariable(EPlotCompleteVariable.CommodityShelfDeployed.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.DeployToShelf.ToString());
        }

        /// <summary>
        /// Each price edit on a rack adds 1 to the running count.
        /// </summary>
        private void MarketMain_onRackPriceUpdated(IRackObject _obj)
        {
            increaseVariable(EPlotCompleteVariable.PriceTagEdited.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.EditPriceTag.ToString());
        }

        /// <summary>
        /// Public overload that sets the employee count to the value given by the caller.
        /// </summary>
        public void triggerOwnEmployee(int _employeeCount)
        {
            setVariable(EPlotCompleteVariable.EmployeeOwned.toKebabCase(), _employeeCount);
            triggerAction(EPlotActionToDo.OwnEmployee.ToString());
        }

        /// <summary>
        /// Private overload used when a plot is activated; it always sends 0 as the employee count.
        /// </summary>
        private void triggerOwnEmployee()
        {
            int employeeCount = 0;
            setVariable(EPlotCompleteVariable.EmployeeOwned.toKebabCase(), employeeCount);
            triggerAction(EPlotActionToDo.OwnEmployee.ToString());
        }

        /// <summary>
        /// The thin wrappers below add nothing but the plot tree call; increase adds to the stored
        /// value, while set replaces it.
        /// </summary>
        private void increaseVariable(string _variable, int _value, List<string> _params = null)
        {
            plotTreeSystem.increaseVariable(_variable, _value, _params);
        }

        private void setVariable(string _variable, int _value, List<string> _params = null)
        {
            plotTreeSystem.setVariable(_variable, _value, _params);
        }

        private void triggerAction(string _action)
        {
            plotTreeSystem.triggerAction(_action);
        }

        /// <summary>
        /// Only the OpenGreenhouse plot has a completion effect; any other key, including one that
        /// does not parse, maps to a case that does nothing.
        /// </summary>
        public void onPlotKeyCompleted(string _key)
        {
            var plotKey = getPlotKey(_key);

            switch (plotKey)
            {
                case EPlotKey.OpenGreenhouse:
                    onCompleteActivateGreenhouse();
                    break;
                default:
                    break;
            }
        }

        private void onCompleteActivateGreenhouse()
        {
            farmStoreMediator.activateGreenhouse();
        }

        /// <summary>
        /// Scene effects run before the initial ownership values are pushed, so any dialog is
        /// queued before the tree may evaluate the new plot.
        /// </summary>
        public void onPlotKeyActivated(string _key)
        {
            doActionsOnActivate(_key);

            triggerInitActionToDo(_key);
        }

        private void doActionsOnActivate(string _key)
        {
            var plotKey = getPlotKey(_key);

            switch (plotKey)
            {
                // Closes the door and enables the market, so the player has to click the door;
                // that click then sets StoreDoorClicked through FarmStoreMediator_onOpenStore.
                case EPlotKey.OpenStore:
                    farmStoreMediator.closeStoreDoor();
                    farmStoreMediator.triggerCanOpenMarket();
                    break;
                case EPlotKey.HydroponicsGreenhouse:
                    var titleHydroponicsGreenhouse = "Build Greenhouse".translate();
                    var msgHydroponicsGreenhouse = "Now you can build a greenhouse.".translate();
                    // The greenhouse flag is set only after the player presses OK on this message.
                    showMessage(titleHydroponicsGreenhouse, msgHydroponicsGreenhouse, triggerBuildGreenhouse);
                    break;
                case EPlotKey.HireCashier:
                    var title = "Hire Cashier".translate();
                    var msg = "Hire a cashier to help you".translate();
                    // On OK the cashier plot completes at once through autoCompleteHireCashier;
                    // the actual hiring waits for the claim.
                    showMessage(title, msg, autoCompleteHireCashier);
                    break;
            }
        }

        /// <summary>
        /// Calls the plot tree directly rather than the wrappers, with the same effect:
        /// CashierHired goes up by 1, then HireCashier fires.
        /// </summary>
        private void autoCompleteHireCashier()
        {
            plotTreeSystem.increaseVariable(EPlotCompleteVariable.CashierHired.toKebabCase(), 1, null);
            plotTreeSystem.triggerAction(EPlotActionToDo.HireCashier.ToString());
        }

        /// <summary>
        /// When a plot becomes active, pushes a current value for ownership-style actions, because
        /// no purchase event may follow for things the player already has; actions not listed here
        /// get no initial value.
        /// </summary>
        private void triggerInitActionToDo(string _key)
        {
            // Unknown or empty action names fall back to None and match no case.
            var actionToDo = EnumUtil.fromString(plotTreeSystem.getActionToDo(_key), EPlotActionToDo.None);

            switch (actionToDo)
            {
                case EPlotActionToDo.OwnBalance:
                    triggerOwnBalance();
                    break;
                case EPlotActionToDo.OwnEmployee:
                    triggerOwnEmployee();
                    break;
                case EPlotActionToDo.OwnAnyGrowbed:
                    triggerOwnAnyGrowbed();
                    break;
                case EPlotActionToDo.OwnAnyShelf:
                    triggerOwnAnyShelf();
                    break;
                case EPlotActionToDo.OwnGrowbed:
                    // Expects a complete variable of the form name:key and takes the text after
                    // the first colon; for example growbed-owned:small-bed gives small-bed.
                    var growbedKey = plotTreeSystem.getCompleteVariable(_key).Split(':')[1];
                    triggerOwnGrowbed(growbedKey);
                    break;
                case EPlotActionToDo.OwnShelfType:
                    var commodity = plotTreeSystem.getCompleteVariable(_key).Split(':')[1];
                    triggerOwnShelfType(commodity);
                    break;
                // Nutrient plots need no initial value; their counts come only from the buy and
                // apply events.
                case EPlotActionToDo.BuyNutrient:
                case EPlotActionToDo.ApplyNutrient:
                    break;
            }
        }

        /// <summary>
        /// Claim handling waits for the autosave: the notification, claim effects and completion
        /// check all run in the callback given to the save process.
        /// </summary>
        public void onPlotKeyClaimed(string _key)
        {
            Debug.Log("[PlotTree] Plot " + _key + " Claimed!");

            // Order inside the callback: notify the save, apply the claim effects such as hiring
            // the cashier, then check whether the whole tree is finished, so the end dialog comes
            // last.
            autoSaveAfterClaim(() =>
            {
                showNotificationSaveCompleted();
                doActionsOnClaim(_key);
                checkIfPlotTreeCompleted();
            });
        }

        /// <summary>
        /// Demo builds get a dialog that can open the store page; other builds get a thank-you
        /// dialog with a single button.
        /// </summary>
        private void checkIfPlotTreeCompleted()
        {
            if (plotTreeSystem.isFinished())
            {
                if (Seed.Version.isDemoVersion())
                {
                    showMessageCompleteDemoVersion();
                }
                else
                {
                    showMessageCompleteEAVersion();
                }
            }
        }

        private void showNotificationSaveCompleted()
        {
            var textTranslate = "Game Autosaved".translate();
            NotificationView.getInstance().showNotification(textTranslate, true, false);
        }

        /// <summary>
        /// Runs the save coroutine on this object, so the save, and with it the callback, stops if
        /// this object is destroyed first.
        /// </summary>
        private void autoSaveAfterClaim(Action _onComplete = null)
        {
            StartCoroutine(DDOLSingleton<SaveGameProcess>.getInstance().saveGame(_onComplete));
        }

        private void doActionsOnClaim(string _key)
        {
            var plotKey = getPlotKey(_key);
            switch (plotKey)
            {
                // Hires the cashier and puts the player behind the counter; checkHireCashierNpc
                // repeats only the hire on load.
                case EPlotKey.HireCashier:
                    paymentToCashierMediator.hireCashier();
                    paymentToCashierMediator.movePlayerBehindCashier();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The confirm button records a tracker event and then opens the store page; the OK button
        /// has no action.
        /// </summary>
        private void showMessageCompleteDemoVersion()
        {
            var title = "Demo Version Completed".translate();
            var message = "You have completed all the available chapters in the Demo Version.{ENTER}You can visit the Steam Store page to buy or add this game to your wishlist.".translate();
            var buttonTextYes = "Buy or Wishlist".translate();
            var buttonTextNo = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmation(title, message, () =>
            {
                sendTrackerBuyOrWishlistFromDemoComplete();
                Application.OpenURL(URL_STORE_PAGE);
            }, null, buttonTextYes, buttonTextNo);
        }

        /// <summary>
        /// The single button sends the completion tracker event when pressed.
        /// </summary>
        private void showMessageCompleteEAVersion()
        {
            var title = "Early Access Version Completed".translate();
            var message = "Thank you for playing!{ENTER}You've completed all the available chapters in this Early Access version.{ENTER}We’d love to hear your feedback through the Tablet menu, and please keep an eye on the devlog on Steam for future updates.".translate();
            var buttonTextNo = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, buttonTextNo, () =>
            {
                sendTrackerEAVersionComplete();
            });
        }

        /// <summary>
        /// Sends the status string and the running game version as event data.
        /// </summary>
        private void sendTrackerEAVersionComplete()
        {
            var data = JObject.FromObject(new
            {
                status = "early-access-completed",
                // Game Version
                version = Seed.Version.getVersion(),
            });

            Seed.Tracker.track(EEventTracker.GAME_EA_COMPLETED, data);
        }

        /// <summary>
        /// Sent only from the demo completion dialog's buy button.
        /// </summary>
        private void sendTrackerBuyOrWishlistFromDemoComplete()
        {
            var data = JObject.FromObject(new
            {
                // Player Response
                response = "demo completed"
            });

            Seed.Tracker.track(EEventTracker.GAME_BUY_OR_WISHLIST_IN_DEMO_COMPLETE, data);
        }

        /// <summary>
        /// Turns a kebab-case tree key into the enum, for example open-greenhouse to
        /// OpenGreenhouse; keys that do not match give EPlotKey.None.
        /// </summary>
        private static EPlotKey getPlotKey(string _key)
        {
            var plotKey = EnumUtil.fromString(StringUtil.convertKebabToPascalCase(_key), EPlotKey.None);
            return plotKey;
        }

        /// <summary>
        /// Plot variable and tree completion callbacks are part of the subscriber contract, but
        /// need no work here; the end of the tree is checked on each claim instead.
        /// </summary>
        public void onPlotVariableUpdated(string _variable, int _value)
        {
        }

        public void onPlotTreeCompleted()
        {
        }

        /// <summary>
        /// Shows a one-button dialog and wraps the callback, so a null _onComplete is allowed.
        /// </summary>
        private void showMessage(string _title, string _message, Action _onComplete = null)
        {
            var textTranslate = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _message, textTranslate, () => { _onComplete?.Invoke(); });
        }

        /// <summary>
        /// Any money change resends the whole current balance, not the difference.
        /// </summary>
        public void onHFSPlayerMoneyChanged(IHFSPlayerManager _playerManager)
        {
            triggerOwnBalance();
        }

        public void onPaymentCompleted(ISalesTransient _salesData)
        {
            triggerServeCustomer(_salesData);
        }

        /// <summary>
        /// One payment counts as one served customer, whatever the number of items, before the
        /// items are counted.
        /// </summary>
        private void triggerServeCustomer(ISalesTransient _salesData)
        {
            increaseVariable(EPlotCompleteVariable.CustomerServed.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.ServeCustomer.ToString());

            // Items are grouped by commodity id; for example a sale of three of commodity 7 and
            // one of commodity 9 calls triggerSellCommodity(7, 3) and then (9, 1).
            foreach (var salesGroup in _salesData.getGroupedSalesItems())
            {
                var commodityPersistentId = salesGroup.Key;
                var totalSoldCommodity = salesGroup.Value.Count;
                triggerSellCommodity(commodityPersistentId, totalSoldCommodity);
            }
        }

        /// <summary>
        /// Adds the sold count to the plant or fish total, with the commodity key as parameter, so
        /// a plot can track a single product.
        /// </summary>
        private void triggerSellCommodity(int _commodityPersistentId, int _count)
        {
            var key = databaseCommodity.getKey(_commodityPersistentId);

            var isPlant = databaseCommodity.isPlant(_commodityPersistentId);
            if (isPlant)
            {
                increaseVariable(EPlotCompleteVariable.PlantSold.toKebabCase(), _count, new List<string> { key });
                triggerAction(EPlotActionToDo.SellPlant.ToString());
            }
            else
            {
                increaseVariable(EPlotCompleteVariable.FishSold.toKebabCase(), _count, new List<string> { key });
                triggerAction(EPlotActionToDo.SellFish.ToString());
            }
        }

        /// <summary>
        /// Sets the balance as an absolute value from the player's current money.
        /// </summary>
        private void triggerOwnBalance()
        {
            int money = Seed.Player.toHFS().getMoney();
            setVariable(EPlotCompleteVariable.BalanceOwned.toKebabCase(), money);
            triggerAction(EPlotActionToDo.OwnBalance.ToString());
        }

        /// <summary>
        /// Resolves the persistent id to its database key and goes on with the string overload.
        /// </summary>
        private void triggerOwnGrowbed(int _persistentId)
        {
            var growbedKey = databaseGrowbed.getKey(_persistentId);
            triggerOwnGrowbed(growbedKey);
        }

        /// <summary>
        /// Always sends 1 for the given growbed key instead of counting growbeds owned.
        /// </summary>
        private void triggerOwnGrowbed(string _growbedKey)
        {
            int totalOwnedGrowbed = 1;
            setVariable(EPlotCompleteVariable.GrowbedOwned.toKebabCase(), totalOwnedGrowbed, new List<string> { _growbedKey });
            triggerAction(EPlotActionToDo.OwnGrowbed.ToString());
        }

        /// <summary>
        /// Resolves the id to a key, and the string overload then turns the key back into a rack id
        /// for the count.
        /// </summary>
        private void triggerOwnShelfSpesific(int _persistentId)
        {
            var shelfKey = rackDatabase.getKey(_persistentId);
            triggerOwnShelfSpesific(shelfKey);
        }

        /// <summary>
        /// Sends how many racks of this kind the player owns, as an absolute value with the shelf
        /// key as parameter.
        /// </summary>
        private void triggerOwnShelfSpesific(string _shelfKey)
        {
            int rackId = rackDatabase.getIdFromKey(_shelfKey);
            int totalOwnedShelf = playerInteractableRackMediator.getTotalOwnedRack(rackId);
            setVariable(EPlotCompleteVariable.ShelfOwnedSpesific.toKebabCase(), totalOwnedShelf, new List<string> { _shelfKey });
            triggerAction(EPlotActionToDo.OwnShelfSpesific.ToString());
        }

        /// <summary>
        /// With no argument this counts plant racks; the count replaces the stored value, with the
        /// type name as parameter.
        /// </summary>
        private void triggerOwnShelfType(string _type = PLANT_KEY)
        {
            int totalOwnedShelf = playerInteractableRackMediator.getTotalOwnedRackByType(_type);
            setVariable(EPlotCompleteVariable.ShelfOwnedType.toKebabCase(), totalOwnedShelf, new List<string> { _type });
            triggerAction(EPlotActionToDo.OwnShelfType.ToString());
        }

        /// <summary>
        /// Always sends 1, without counting the growbeds.
        /// </summary>
        private void triggerOwnAnyGrowbed()
        {
            int totalOwnedGrowbed = 1;
            setVariable(EPlotCompleteVariable.GrowbedOwnedAny.toKebabCase(), totalOwnedGrowbed);
            triggerAction(EPlotActionToDo.OwnAnyGrowbed.ToString());
        }

        /// <summary>
        /// Sends the total number of owned racks of any kind.
        /// </summary>
        private void triggerOwnAnyShelf()
        {
            int totalOwnedShelf = playerInteractableRackMediator.getTotalOwnedRack();
            setVariable(EPlotCompleteVariable.ShelfOwnedAny.toKebabCase(), totalOwnedShelf);
            triggerAction(EPlotActionToDo.OwnAnyShelf.ToString());
        }

        /// <summary>
        /// Adds one build per event, keyed by the growbed's database key.
        /// </summary>
        public void onGrowbedBuilt(int _persistentId)
        {
            var growbedKey = databaseGrowbed.getKey(_persistentId);
            increaseVariable(EPlotCompleteVariable.GrowbedBuilt.toKebabCase(), 1, new List<string> { growbedKey });
            triggerAction(EPlotActionToDo.BuildGrowbed.ToString());
        }

        public void onCommodityHarvested(int _growbedPersistentId, int _commodityPersistentId)
        {
            triggerHarvestCommodity(_growbedPersistentId, _commodityPersistentId);
        }

        /// <summary>
        /// Each harvest updates two counters: the plant or fish total keyed by commodity, then the
        /// growbed counter.
        /// </summary>
        private void triggerHarvestCommodity(int _growbedPersistentId, int _commodityPersistentId)
        {
            var growbedKey = databaseGrowbed.getKey(_growbedPersistentId);
            var commodityKey = databaseCommodity.getKey(_commodityPersistentId);
            var isPlant = databaseCommodity.isPlant(_commodityPersistentId);

            if (isPlant)
            {
                increaseVariable(EPlotCompleteVariable.PlantHarvested.toKebabCase(), 1, new List<string> { commodityKey });
                triggerAction(EPlotActionToDo.HarvestPlant.ToString());
            }
            else
            {
                increaseVariable(EPlotCompleteVariable.FishHarvested.toKebabCase(), 1, new List<string> { commodityKey });
                triggerAction(EPlotActionToDo.HarvestFish.ToString());
            }

            // The growbed counter takes two parameters, for example a growbed key followed by
            // plant, so a plot can require a certain type from a certain bed.
            var commodityName = isPlant ? PLANT_KEY : FISH_KEY;
            increaseVariable(EPlotCompleteVariable.GrowbedHarvested.toKebabCase(), 1, new List<string> { growbedKey, commodityName });
            triggerAction(EPlotActionToDo.HarvestGrowbed.ToString());
        }

        /// <summary>
        /// Commodity bought as seed or stock is counted as a plant or fish purchase keyed by
        /// commodity.
        /// </summary>
        public void onSeedBought(int _idPersistentCommodity)
        {
            var key = databaseCommodity.getKey(_idPersistentCommodity);
            var isPlant = databaseCommodity.isPlant(_idPersistentCommodity);
            if (isPlant)
            {
                increaseVariable(EPlotCompleteVariable.PlantBought.toKebabCase(), 1, new List<string> { key });
                triggerAction(EPlotActionToDo.BuyPlant.ToString());
            }
            else
            {
                increaseVariable(EPlotCompleteVariable.FishBought.toKebabCase(), 1, new List<string> { key });
                triggerAction(EPlotActionToDo.BuyFish.ToString());
            }
        }

        /// <summary>
        /// The construction id is looked up in the growbed database, and the purchase is counted
        /// under its key.
        /// </summary>
        public void onConstructionGrowbedBought(int _idPersistentConstruction)
        {
            var growbedKey = databaseGrowbed.getKey(_idPersistentConstruction);
            increaseVariable(EPlotCompleteVariable.GrowbedBought.toKebabCase(), 1, new List<string> { growbedKey });
            triggerAction(EPlotActionToDo.BuyGrowbed.ToString());
        }

        /// <summary>
        /// One rack purchase updates five variables in order: the keyed purchase count, the
        /// any-shelf purchase count, the owned count by type, the owned count for this rack, and
        /// the total owned.
        /// </summary>
        public void onRackBought(int _rackPersistentId)
        {
            Debug.Log("onRackBought: " + _rackPersistentId);
            var shelfKey = rackDatabase.getKey(_rackPersistentId);
            increaseVariable(EPlotCompleteVariable.ShelfBought.toKebabCase(), 1, new List<string> { shelfKey });
            triggerAction(EPlotActionToDo.BuyShelf.ToString());

            onAnyRackBought(_rackPersistentId);

            // The rack's commodity type picks plant or fish for the type count.
            var commodity = rackDatabase.isCommodityTypePlant(_rackPersistentId) ? PLANT_KEY : FISH_KEY;
            triggerOwnShelfType(commodity);

            triggerOwnShelfSpesific(_rackPersistentId);
            triggerOwnAnyShelf();
        }

        /// <summary>
        /// Counts the purchase with no key, so a plot can ask for any rack.
        /// </summary>
        private void onAnyRackBought(int _rackPersistentId)
        {
            Debug.Log("onAnyRackBought: " + _rackPersistentId);
            increaseVariable(EPlotCompleteVariable.AnyShelfBought.toKebabCase(), 1);
            triggerAction(EPlotActionToDo.BuyAnyShelf.ToString());
        }

        /// <summary>
        /// Counts one application with the nutrient key as parameter, like the purchase counter.
        /// </summary>
        public void onNutrientApplied(int _idPersistentNutrient, string _keyNutrient)
        {
            var lsParam = new List<string> { _keyNutrient };
            increaseVariable(EPlotCompleteVariable.NutrientApply.toKebabCase(), 1, lsParam);
            triggerAction(EPlotActionToDo.ApplyNutrient.ToString());
        }

        /// <summary>
        /// Detaches from every source, then clears the static reference.
        /// </summary>
        private void OnDestroy()
        {
            unsubscribeAllManagers();
            removeSingleton();
        }
    }
}
