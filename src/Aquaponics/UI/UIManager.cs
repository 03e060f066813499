/*
 * Wires the gameplay HUD. On start it shows the demo badge only in the demo version, hides the
 * tablet, hooks the tablet toggle and exit input actions, and hands the focus-item view to
 * InteractableObject. It also mirrors the global confirmation dialog into player state. Opening
 * the tablet is refused while the cashier mediator reports an active transaction. Opening and
 * closing add or remove the OpenTablet state and send tracker events. OnDestroy undoes each
 * subscription and clears the focus view.
 */
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Data.Trackers;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.UI.Confirmation;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.UI
{
    /// <summary>
    /// Translation keys for HUD prompts, where each value is also its source text. This LangKey
    /// lives in Aquaponics.UI, apart from the main menu's.
    /// </summary>
    public class LangKey
    {
        public const string COLLECT_COMMODITY_TO_HARVEST = "Collect Commodity to Harvest";
        public const string DROP_THE_BOX = "Drop the Box";

        public const string DROP_THE_NUTRIENT = "Drop the Nutrient";
        public const string EXIT_CASHIER_MODE = "Exit Cashier Mode";

        public const string SUBMIT_GIVEN_MONEY = "Submit Given Money";
        public const string SUBMIT_CREDIT_CARD = "Submit Transaction";

        public const string RESET_GIVEN_MONEY = "Reset Given Money";
        public const string FINISH_ONGOING_TRANSACTION_FIRST = "Complete the ongoing transaction before opening the Tablet";
    }

    public class UIManager : MonoObject
    {
        [Header("UI Reference")]
        [SerializeField] private Tablet.TabletView tabletView;
        [SerializeField] private Transform demoVersion;

        [SerializeField] private Quantum.Seed.Modules.FocusItemInteraction.FocusItemInteractionView focusItemInteractionView;

        /// <summary>
        /// Looked up lazily on the first tablet open and then cached. If the scene has none the
        /// field stays null, so the lookup repeats on each attempt.
        /// </summary>
        private Market.PaymentToCashierMediator paymentToCashierMediator;


        protected override void onStart()
        {
            base.onStart();
            toggleViewHUDDemoVersion();
            tabletView.hide();
            InputManager.UI.ToggleTablet.started += onClickToggleTablet;
            InputManager.UI.ExitTablet.started += onClickExitTablet;

            // Registered only when assigned in the inspector, and cleared in OnDestroy under the
            // same condition.
            if (focusItemInteractionView != null)
            {
                InteractableObject.setFocusItemInteractionView(focusItemInteractionView);
            }

            // The show and hide events add and remove OpenGlobalConfirmation, so the player state
            // manager reflects an open dialog. Both are unsubscribed in OnDestroy.
            GlobalConfirmationView globalConfirmationView = GlobalConfirmationView.getInstance();
            if (globalConfirmationView != null)
            {
                globalConfirmationView.OnShowConfirmation += onShowGlobalConfirmation;
                globalConfirmationView.OnHideConfirmation += onHideGlobalConfirmation;
            }
        }

        private void toggleViewHUDDemoVersion()
        {
            if (demoVersion != null)
            {
                demoVersion.gameObject.SetActive(Seed.Version.isDemoVersion());
            }
        }

        private Market.PaymentToCashierMediator getPaymentToCashierMediator()
        {
            // Unity's overloaded == makes a destroyed mediator compare equal to null, so a
            // destroyed one triggers a fresh search.
            if (paymentToCashierMediator == null)
            {
                paymentToCashierMediator = FindObjectOfType<Market.PaymentToCashierMediator>();
            }

            return paymentToCashierMediator;
        }

        private void OnDestroy()
        {
            GlobalConfirmationView globalConfirmationView = GlobalConfirmationView.getInstance();
            if (globalConfirmationView != null)
            {
                globalConfirmationView.OnShowConfirmation -= onShowGlobalConfirmation;
                globalConfirmationView.OnHideConfirmation -= onHideGlobalConfirmation;
            }

            if (focusItemInteractionView != null)
            {
                InteractableObject.setFocusItemInteractionView(null);
            }

            // Removes the handlers added in onStart so the input actions stop calling into this
            // destroyed manager.
            InputManager.UI.ToggleTablet.started -= onClickToggleTablet;
            InputManager.UI.ExitTablet.started -= onClickExitTablet;
        }

        private void onShowGlobalConfirmation()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenGlobalConfirmation);
        }

        private void onHideGlobalConfirmation()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenGlobalConfirmation);
        }

        /// <summary>
        /// An open tablet always closes. A closed one opens unless a transaction is active; in that
        /// case a notification is shown and the tablet stays closed.
        /// </summary>
        private void onClickToggleTablet(InputAction.CallbackContext _obj)
        {
            if (tabletView.isShown())
            {
                closeTablet();
            }
            else
            {
                // The lookup can return null when no PaymentToCashierMediator exists in the scene.
                Market.PaymentToCashierMediator mediator = getPaymentToCashierMediator();
                if (mediator != null && mediator.isInActiveTransaction())
                {
                    showNotificationFinishTransaction();
                    return;
                }

                openTablet();
            }
        }

        /// <summary>
        /// Exit only closes. Pressing it while the tablet is hidden does nothing, unlike toggle.
        /// </summary>
        private void onClickExitTablet(InputAction.CallbackContext _context)
        {
            if (tabletView.isShown())
            {
                closeTablet();
            }
        }

        private void showNotificationFinishTransaction()
        {
            string messageWarning = LangKey.FINISH_ONGOING_TRANSACTION_FIRST.translate();
            RENNOVIA.UI.Notification.NotificationView.getInstance().showNotification(messageWarning);
        }

        /// <summary>
        /// Open and close each pair a view change, a player-state change and a tracker event. The
        /// OpenTablet state stays in step with the view as long as both go through these methods.
        /// </summary>
        private void openTablet()
        {
            tabletView.show();
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenTablet);

            Seed.Tracker.track(EEventTracker.OPEN_TABLET);
        }

        private void closeTablet()
        {
            tabletView.hide();
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenTablet);

            Seed.Tracker.track(EEventTracker.CLOSE_TABLET);
        }
    }
}
