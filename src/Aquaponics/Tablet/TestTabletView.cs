/*
 * Debug harness that connects input actions to the tablet and daily report views and to the plot
 * tree. One action toggles the tablet while keeping the player's OpenTablet state and the open and
 * close tracker events in step, another toggles the daily report, and a third forces the first
 * active plot objective to complete. Handlers are attached in onStart and detached in OnDestroy.
 */
using Aquaponics.Player;
using Hydroponic.DailyReport;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Tablet
{
    public class TestTabletView : MonoObject
    {
        [SerializeField]
        private TabletView tabletView;
        [SerializeField]
        private DailyReportView dailyReportView;

        private IPlotTreeSystem plotTreeSystem;
        
        protected override void onStart()
        {
            base.onStart();

            // Both views start hidden, so the first toggle of each shows it.
            tabletView.hide();
            dailyReportView.hide();
            
            plotTreeSystem = Singleton<PlotTreeSystem>.getInstance();

            InputManager.UI.ToggleTablet.started += onClickToggleTablet;
            InputManager.DebugMode.ShowDailyReport.started += onClickToggleDailyReport;
            InputManager.DebugMode.CompleteObjective.started += onCompleteObjective;
        }

        private void OnDestroy()
        {
            // Detaching here keeps the input actions from calling handlers on a destroyed object.
            InputManager.UI.ToggleTablet.started -= onClickToggleTablet;
            InputManager.DebugMode.ShowDailyReport.started -= onClickToggleDailyReport;
            InputManager.DebugMode.CompleteObjective.started -= onCompleteObjective;
        }
        
        private void onCompleteObjective(InputAction.CallbackContext _obj)
        {
            var currentKeys = plotTreeSystem.getActiveKeys();
            // With no active keys the action does nothing.
            if (currentKeys.Count > 0)
            {
                // Only the first active key is completed: its completion variable is set to its
                // completion value and then its action is triggered.
                var targetKey = currentKeys[0];
                var variableName = plotTreeSystem.getCompleteVariable(targetKey);
                var completeValue = plotTreeSystem.getCompleteValue(targetKey);
                var actionToDo = plotTreeSystem.getActionToDo(targetKey);
                
                plotTreeSystem.setVariable(variableName, completeValue);
                plotTreeSystem.triggerAction(actionToDo);
            }
        }
        
        private void onClickToggleDailyReport(InputAction.CallbackContext _obj)
        {
            if (dailyReportView.isShown())
            {
                dailyReportView.hide();
            }
            else
            {
                dailyReportView.show();
            }
        }
        
        private void onClickToggleTablet(InputAction.CallbackContext _obj)
        {
            // The choice follows isShown, so the view's own visibility decides between opening and
            // closing.
            if (tabletView.isShown())
            {
                closeTablet();
            }
            else
            {
                openTablet();
            }
        }

        private void openTablet()
        {
            tabletView.show();
            // The OpenTablet player state is added on open and removed on close, each paired with
            // its tracker event.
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
