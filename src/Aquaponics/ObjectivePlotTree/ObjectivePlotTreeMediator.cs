/*
 * Connects the plot-tree system to the objective view. Both are set through static setters before
 * init. init fills the view, shows it and subscribes to plot-tree events; if either one is
 * missing, it logs a warning and does nothing. Each plot key, variable, activation or claim event
 * rebuilds the whole objective list from the plot tree, active keys first and then completed ones.
 */
using System.Collections.Generic;
using Aquaponics.Objective;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;

namespace Aquaponics.ObjectivePlotTree
{
    using Quantum.Core.Common;
    
    public class ObjectivePlotTreeMediator : DDOLSingleton<ObjectivePlotTreeMediator>, IPlotTreeSubscriber
    {
        /// <summary>
        /// Static, so these are shared by all instances and can be set before the singleton
        /// instance is used.
        /// </summary>
        private static IObjectiveView __objectiveView;
        private static IPlotTreeSystem __plotTreeSystem;

        public static void setObjectiveView(IObjectiveView _objectiveView)
        {
            __objectiveView = _objectiveView;
        }

        public static void setPlotTreeSystem(IPlotTreeSystem _plotTreeSystem)
        {
            __plotTreeSystem = _plotTreeSystem;
        }

        public void init()
        {
            if (__plotTreeSystem == null || __objectiveView == null)
            {
                Debug.LogWarning($"Cant init ObjectivePlotTreeMediator | plotTreeSystem: {__plotTreeSystem} | objectiveView: {__objectiveView}");
                return;
            }
            
            updateObjectiveViewItems();
            
            // The view hides itself on start, so this is where it becomes visible.
            __objectiveView.show();
            __plotTreeSystem.addSubscriber(this);
        }

        private void updateObjectiveViewItems()
        {
            var datas = getObjectiveDataFromPlotTree();
            __objectiveView.updateItems(datas);
        }

        private List<IObjectiveViewData> getObjectiveDataFromPlotTree()
        {
            var objectiveViewDatas = new List<IObjectiveViewData>();
            var activePlotKeys = __plotTreeSystem.getActiveKeys();
            var completedPlotKeys = __plotTreeSystem.getCompletedKeys();

            addPlotData(activePlotKeys, objectiveViewDatas);
            // Active objectives come before completed ones in the displayed order.
            addPlotData(completedPlotKeys,objectiveViewDatas);

            return objectiveViewDatas;
        }

        private static void addPlotData(List<string> _plotKeys, List<IObjectiveViewData> _objectiveViewDatas)
        {
            foreach (var activeKey in _plotKeys)
            {
                var plotTitle = __plotTreeSystem.getTitle(activeKey);
                var completeVariable = __plotTreeSystem.getCompleteVariable(activeKey);
                // The key's complete variable is looked up and its current value is used as the
                // progress shown next to the key's complete value; a variable at 3 with a complete
                // value of 5 shows 3 of 5.
                var currentProgress = __plotTreeSystem.getVariable(completeVariable);
                var completeValue = __plotTreeSystem.getCompleteValue(activeKey);
                _objectiveViewDatas.Add(new ObjectiveViewData(plotTitle, currentProgress, completeValue));
            }
        }

        public void onPlotKeyCompleted(string _key)
        {
            // Every event rebuilds the full list instead of updating one row.
            updateObjectiveViewItems();
        }

        public void onPlotKeyActivated(string _key)
        {
            updateObjectiveViewItems();
        }

        public void onPlotKeyClaimed(string _key)
        {
            updateObjectiveViewItems();
        }

        public void onPlotVariableUpdated(string _variable, int _value)
        {
            updateObjectiveViewItems();
        }

        /// <summary>
        /// Finishing the whole plot tree does not change the view.
        /// </summary>
        public void onPlotTreeCompleted()
        {
        }
    }
}
