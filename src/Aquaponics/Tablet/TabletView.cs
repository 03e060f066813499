/*
 * Drives the in-game tablet screen: nine tab buttons each switch to one panel, and the header
 * shows the store level and balance. Both lookups are built in onAwake, keyed by TabletViewState,
 * and setActivePanel uses them to hide every panel, show and refresh the chosen one and recolour
 * the buttons. Showing the tablet always resets it to the MY_STORY tab; the plot tree system is
 * fetched and subscribed on the first show, after which activated plot keys update the chapter
 * shown in the header.
 */
using EditPrioritize;
using System.Collections.Generic;
using Aquaponics.Cashier;
using Newtonsoft.Json.Linq;
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;
using Quantum.Core.Common;

namespace Aquaponics.Tablet
{
    public class TabletView : CanvasView, IPlotTreeSubscriber
    {
        [Header("Header")]
        [SerializeField]
        private Cashier.CashierMachine.StoreLevel storeLevel;
        [SerializeField]
        private Cashier.CashierMachine.StoreBalance storeBalance;
        
        [Header("Reference Panel")]
        [SerializeField]
        private GameObject myStoryPanel;
        [SerializeField]
        private GameObject buySeedPanel;
        [SerializeField]
        private GameObject buyFishPanel;
        [SerializeField]
        private GameObject buyGrowbedPanel;
        [SerializeField]
        private GameObject employeePanel;
        [SerializeField]
        private GameObject cashflowPanel;
        [SerializeField]
        private GameObject feedbackFormPanel;
        [SerializeField]
        private GameObject buyRackPanel;
        [SerializeField]
        private GameObject buyNutrientPanel;

        [Header("Reference Button")]
        [SerializeField]
        private TabButton myStoryButton;
        [SerializeField]
        private TabButton buySeedButton;
        [SerializeField]
        private TabButton buyFishButton;
        [SerializeField]
        private TabButton buyGrowbedButton;
        [SerializeField]
        private TabButton employeeButton;
        [SerializeField]
        private TabButton cashflowButton;
        [SerializeField]
        private TabButton feedbackFormButton;
        [SerializeField]
        private TabButton buyRackButton;
        [SerializeField]
        private TabButton buyNutrientButton;

        [Header("Popup")]
        [SerializeField]
        private EditPrioritizeView editPrioritizeView;

        /// <summary>
        /// Both dictionaries are rebuilt in onAwake; these initializers only keep them non-null
        /// before that.
        /// </summary>
        private Dictionary<TabletViewState, ITabletPanelView> dictOfPanelViewTablet = new Dictionary<TabletViewState, ITabletPanelView>();
        private Dictionary<TabletViewState, TabButton> dictOfTabButtons = new Dictionary<TabletViewState, TabButton>();

        /// <summary>
        /// The MY_STORY tab has its own active and inactive colours; every other tab shares
        /// activeButton and deactiveButton.
        /// </summary>
        private readonly Color deactiveButton = new Color(0.035f, 0.4f, 0.494f);
        private readonly Color activeButton = Color.white;
        private readonly Color activeMyStoryButton = new Color(255f / 255f, 192f / 255f, 31f / 255f);
        private readonly Color deactiveMyStoryButton = new Color(140f / 255f, 108f / 255f, 25f / 255f);

        private IPlotTreeSystem plotTreeSystem;
        /// <summary>
        /// None marks that no panel has been opened yet; it is not a key of either dictionary.
        /// </summary>
        private TabletViewState latestViewState = TabletViewState.None;
        /// <summary>
        /// Set on the first show so the plot tree subscription happens once.
        /// </summary>
        private bool isInitialized = false;

        protected override void onAwake()
        {
            // Each panel object must carry an ITabletPanelView component, since setActivePanel and
            // onHide call it directly.
            base.onAwake();

            // Initialize Dictionary Object
            dictOfPanelViewTablet = new Dictionary<TabletViewState, ITabletPanelView>
            {
                { TabletViewState.MY_STORY, myStoryPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.BUY_SEED, buySeedPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.BUY_FISH, buyFishPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.BUY_GROWBED, buyGrowbedPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.EMPLOYEE_MANAGE, employeePanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.CASHFLOW, cashflowPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.FEEDBACK_FORM, feedbackFormPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.BUY_RACK, buyRackPanel.GetComponent<ITabletPanelView>() },
                { TabletViewState.BUY_NUTRIENT, buyNutrientPanel.GetComponent<ITabletPanelView>() },
            };
            
            // Setting Click Callback in Menu Tab Button
            myStoryButton.setActionButton(onClickMyStoryButton);
            // Each button is wired to a handler that passes its state to onClickMenu.
            buySeedButton.setActionButton(onClickBuySeedButton);
            buyFishButton.setActionButton(onClickBuyFishButton);
            buyGrowbedButton.setActionButton(onClickBuyGrowbedButton);
            employeeButton.setActionButton(onClickEmployeeButton);
            cashflowButton.setActionButton(onClickCashflowButton);
            feedbackFormButton.setActionButton(onClickFeedbackFormButton);
            buyRackButton.setActionButton(onClickBuyRackButton);
            buyNutrientButton.setActionButton(onClickBuyNutrientButton);
            
            // Setting Text in Menu Tab Button
            myStoryButton.setText("My Story");
            buySeedButton.setText("Seed");
            buyFishButton.setText("Fish");
            buyGrowbedButton.setText("Growbed");
            employeeButton.setText("Employee");
            cashflowButton.setText("Cashflow");
            feedbackFormButton.setText("Feedback");
            buyRackButton.setText("Equipment");
            buyNutrientButton.setText("Nutrient");
            
            // Initialize Dictionary Tab Button
            dictOfTabButtons = new Dictionary<TabletViewState, TabButton>
            {
                { TabletViewState.MY_STORY, myStoryButton },
                { TabletViewState.BUY_SEED, buySeedButton },
                { TabletViewState.BUY_FISH, buyFishButton },
                { TabletViewState.BUY_GROWBED, buyGrowbedButton },
                { TabletViewState.EMPLOYEE_MANAGE, employeeButton },
                { TabletViewState.CASHFLOW, cashflowButton },
                { TabletViewState.FEEDBACK_FORM, feedbackFormButton },
                { TabletViewState.BUY_RACK, buyRackButton },
                { TabletViewState.BUY_NUTRIENT, buyNutrientButton },
            };
        }

        protected override void onStart()
        {
            base.onStart();
            // Sets level 1 at start; onShow later sets the latest chapter number from the plot
            // tree.
            storeLevel.setLevel(1, 0f);
            
            // Edit Prioritize
            EmployeeManagePanel employeeManagePanel = employeePanel.GetComponent<EmployeeManagePanel>();
            // The edit-prioritize popup is handed to the employee panel only when that panel has
            // an EmployeeManagePanel component.
            if (employeeManagePanel != null)
            {
                employeeManagePanel.injectEditPrioritizeView(editPrioritizeView);
            }
        }

        protected override void onShow()
        {
            base.onShow();

            if (!isInitialized)
            {
                // Must run before updateChapterInHeader below, which reads plotTreeSystem.
                initializedPlotTreeSystem();
            }

            // The popup is hidden on each show so it does not stay open from an earlier opening of
            // the tablet.
            editPrioritizeView.hide();

            // Each show starts on MY_STORY whatever tab was open before hiding; this switch is not
            // sent to the tracker.
            setActivePanel(TabletViewState.MY_STORY);
            updateChapterInHeader();

            // Header texts and every tab button re-translate on each show.
            storeLevel.refreshTranslatedTexts();
            storeBalance.refreshTranslatedTexts();

            foreach (KeyValuePair<TabletViewState, TabButton> keyValuePair in dictOfTabButtons)
            {
                keyValuePair.Value.refreshTranslatedTexts();
            }
        }
        
        protected override void onHide()
        {
            base.onHide();
            
            // TryGetValue covers a hide before any panel was opened, while latestViewState is
            // still None.
            if (dictOfPanelViewTablet.TryGetValue(latestViewState, out var previousView))
            {
                previousView.setActive(false);
            }
            
            editPrioritizeView.hide();
        }
        
        /// <summary>
        /// Reads the latest chapter from the plot tree, so it is only valid after
        /// initializedPlotTreeSystem has run.
        /// </summary>
        private void updateChapterInHeader()
        {
            storeLevel.setLevel(plotTreeSystem.getLatestChapterNumber(), 0f);
            storeLevel.refreshTranslatedTexts();
        }

        private void initializedPlotTreeSystem()
        {
            isInitialized = true;
            // Subscribing lets onPlotKeyActivated refresh the header chapter.
            plotTreeSystem = Singleton<PlotTreeSystem>.getInstance();
            plotTreeSystem.addSubscriber(this);
        }
        
        /// <summary>
        /// Entry point for other code to push the store balance into the header.
        /// </summary>
        public void setDisplayStoreBalance(int _money)
        {
            storeBalance.setDisplayMoney(_money);
        }

        #region UI ACTION EVENTS METHOD

        private void onClickMyStoryButton()
        {
            onClickMenu(TabletViewState.MY_STORY);
        }
        
        private void onClickBuySeedButton()
        {
            onClickMenu(TabletViewState.BUY_SEED);
        }

        private void onClickBuyFishButton()
        {
            onClickMenu(TabletViewState.BUY_FISH);
        }

        private void onClickBuyGrowbedButton()
        {
            onClickMenu(TabletViewState.BUY_GROWBED);
        }

        private void onClickFeedbackFormButton()
        {
            onClickMenu(TabletViewState.FEEDBACK_FORM);
        }

        private void onClickEmployeeButton()
        {
            onClickMenu(TabletViewState.EMPLOYEE_MANAGE);
        }

        private void onClickCashflowButton()
        {
            onClickMenu(TabletViewState.CASHFLOW);
        }
        
        private void onClickBuyRackButton()
        {
            onClickMenu(TabletViewState.BUY_RACK);
        }
        
        private void onClickBuyNutrientButton()
        {
            onClickMenu(TabletViewState.BUY_NUTRIENT);
        }
        
        #endregion

        /// <summary>
        /// Only tab clicks reach here, so only they are tracked.
        /// </summary>
        private void onClickMenu(TabletViewState _state)
        {
            setActivePanel(_state);
            sendTrackerOpenTabletMenu(_state);
        }

        /// <summary>
        /// Paints every button in its inactive colour first, then the chosen one in its active
        /// colour. For example choosing BUY_FISH leaves MY_STORY in deactiveMyStoryButton, the
        /// other seven in deactiveButton and BUY_FISH in activeButton.
        /// </summary>
        private void setActiveButton(TabletViewState _activeState)
        {
            Color activeButtonColor = activeButton;
            Color deactiveButtonColor = deactiveButton;

            foreach (KeyValuePair<TabletViewState, TabButton> kvp in dictOfTabButtons)
            {
                if (kvp.Key == TabletViewState.MY_STORY)
                {
                    deactiveButtonColor = deactiveMyStoryButton;
                }
                else
                {
                    deactiveButtonColor = deactiveButton;
                }
                setColorButton(dictOfTabButtons[kvp.Key], deactiveButtonColor);
            }
            
            if (_activeState == TabletViewState.MY_STORY)
            {
                activeButtonColor = activeMyStoryButton;
            }
            else
            {
                activeButtonColor = activeButton;
            }
            
            // _activeState must be a key of dictOfTabButtons, or the indexer throws
            // KeyNotFoundException.
            setColorButton(dictOfTabButtons[_activeState], activeButtonColor);
        }

        private void setColorButton(TabButton _button, Color _color)
        {
            // Icon and label always get the same colour.
            _button.setColorIcon(_color);
            _button.setColorText(_color);
        }

        private void setActivePanel(TabletViewState _tabletViewState)
        {
            // Recorded first so onHide knows which panel to close.
            latestViewState = _tabletViewState;

            // All panels are turned off before the chosen one is turned on, so exactly one stays
            // active.
            foreach (ITabletPanelView panelView in dictOfPanelViewTablet.Values)
            {
                panelView.setActive(false);    
            }
            
            dictOfPanelViewTablet[_tabletViewState].setActive(true);
            // refreshPanel runs on every switch, including re-selecting the tab already open.
            dictOfPanelViewTablet[_tabletViewState].refreshPanel();
            setActiveButton(latestViewState);
        }
        
        #region Tracker
        private void sendTrackerOpenTabletMenu(TabletViewState _tabletViewState)
        {
            // Json.NET's default serializer writes the enum as its integer value under
            // tablet_view_state.
            JObject param = JObject.FromObject(new
            {
                tablet_view_state = _tabletViewState
            });
            // Sent as OPEN_TABLET_MENU; opening and closing the tablet itself are tracked in
            // TestTabletView.
            Seed.Tracker.track(EEventTracker.OPEN_TABLET_MENU, param);
        }
        #endregion

        #region IPlotTreeSubscriber Interface

        /// <summary>
        /// Only key activation is handled; the other plot tree callbacks are left empty.
        /// </summary>
        public void onPlotKeyCompleted(string _key)
        {
            
        }
        
        public void onPlotKeyActivated(string _key)
        {
            // Re-reads the latest chapter number on each activated key.
            updateChapterInHeader();
        }
        
        public void onPlotKeyClaimed(string _key)
        {
            
        }
        
        public void onPlotVariableUpdated(string _variable, int _value)
        {
            
        }
        
        public void onPlotTreeCompleted()
        {
            
        }
        
        #endregion
    }
}
