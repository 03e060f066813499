/*
 * Renders one chapter's plot tree onto a fixed set of pre-built level groups, each holding
 * pre-placed child slots that carry a SinglePlotItem. init must run first to supply the image,
 * line and plot-tree sources and to grab the background Image; updateDiagramView then stores the
 * chapter key and per-level keys and redraws. A redraw hides every group, then either shows the
 * locked-chapter background or turns on one group per level and fills its slots from
 * plotTreeSystem. Each slot's claim click comes back through onClickClaimAction, which hands the
 * plot key to the callback set with setOnClickClaimPlot.
 */
using Quantum;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using QSeed = Quantum.Seed;

namespace Aquaponics.Tablet
{
    public class PlotDiagramView : MonoObject
    {
        #region Variable
        private QSeed.Modules.PlotTree.PlotImageDatabase plotImageDatabase;
        private QSeed.Modules.PlotTree.PlotLineDatabase plotLineDatabase;
        private QSeed.Modules.PlotTree.IPlotTreeSystem plotTreeSystem;

        [SerializeField] private GameObject[] arrOfPlotGroup;
        [SerializeField] private GameObject buyFullVersionInfoGroup;
        private Image backgroundWithLine;

        private string chapterKey;

        /// <summary>
        /// Outer index is the level and picks the group; inner list holds plot keys in slot order.
        /// </summary>
        private List<List<string>> keysPerLevel = new List<List<string>>();

        private System.Action<string> onClickClaimPlot;
        private List<List<string>> keysPerLevelDummy = new List<List<string>>();
        #endregion

        #region Unity Function
        internal void init(QSeed.Modules.PlotTree.PlotImageDatabase _plotImageDatabase,
               QSeed.Modules.PlotTree.PlotLineDatabase _plotLineDatabase,
               QSeed.Modules.PlotTree.IPlotTreeSystem _plotTreeSystem)
        {
            plotImageDatabase = _plotImageDatabase;
            plotLineDatabase = _plotLineDatabase;
            plotTreeSystem = _plotTreeSystem;

            // The background is the Image on this same GameObject, and updatePlotGroupView writes
            // its sprite, so init must run before any update.
            backgroundWithLine = this.GetComponent<Image>();
        }

        internal void updateDiagramView(string _chapterKey, List<List<string>> _groupKeyPlotPerLevel)
        {
            chapterKey = _chapterKey;
            // The caller's list is kept by reference, so later changes to it show up on the next
            // redraw.
            keysPerLevel = _groupKeyPlotPerLevel;

            updatePlotGroupView();
        }
        #endregion

        #region Groupping Method
        private void updatePlotGroupView()
        {
            // Every group is hidden first so groups left over from a chapter with more levels do
            // not stay on screen.
            for (int i = 0; i < arrOfPlotGroup.Length; i++)
            {
                arrOfPlotGroup[i].SetActive(false);
            }

            // A locked chapter shows no groups and only the default line image; the
            // buy-full-version panel is switched on here only in demo builds.
            if (chapterKey == MyStoryPanel.LOCKED_CHAPTER)
            {
                if (QSeed.Facades.Seed.Version.isDemoVersion())
                {
                    buyFullVersionInfoGroup.SetActive(true);
                }
                backgroundWithLine.sprite = plotLineDatabase.getDefaultImage();
            }
            else
            {
                buyFullVersionInfoGroup.SetActive(false);
                backgroundWithLine.sprite = plotLineDatabase.getImage(chapterKey);
                // Level i fills group i, passed as the 1-based id i + 1; keysPerLevel must not
                // have more entries than arrOfPlotGroup, e.g. 3 levels use groups 0, 1 and 2.
                int lenLevel = keysPerLevel.Count;
                for (int curLevel = 0; curLevel < lenLevel; curLevel++)
                {
                    arrOfPlotGroup[curLevel].SetActive(true);
                    setPlotGroup(keysPerLevel[curLevel], curLevel + 1);
                }
            }
        }

        /// <summary>
        /// _idGroup is 1-based, so group index is _idGroup - 1; the group needs at least as many
        /// children as _arrPlotItems has keys, because slot i is fetched with GetChild(i).
        /// </summary>
        private void setPlotGroup(List<string> _arrPlotItems, int _idGroup = 1)
        {
            int lenChild = arrOfPlotGroup[_idGroup - 1].transform.childCount;
            // All slots are hidden first, so with 4 children and 2 keys, slots 2 and 3 stay
            // hidden.
            for (int i = 0; i < lenChild; i++)
            {
                arrOfPlotGroup[_idGroup - 1].transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < _arrPlotItems.Count; i++)
            {
                SinglePlotItem singlePlotItem = arrOfPlotGroup[_idGroup - 1].transform.GetChild(i).GetComponent<SinglePlotItem>();
                singlePlotItem.gameObject.SetActive(true);

                string key = _arrPlotItems[i];
                Sprite plotSprite;

                // The empty-slot placeholder gets the image database's entry for a null key, but
                // title, description, progress and status are still looked up with the placeholder
                // key itself.
                if (key == MyStoryPanel.EMPTY_PLOT_CHECKER)
                {
                    plotSprite = plotImageDatabase.getImage(null);
                }
                else
                {
                    plotSprite = plotImageDatabase.getImage(key);
                }
                string plotDesc = plotTreeSystem.getDesc(key).translate();
                string plotTitle = plotTreeSystem.getTitle(key).translate();
                // Current progress is read from the plot's completion variable only while the plot
                // is in the active chapter; otherwise -1 is passed alongside the goal value.
                int currValue = plotTreeSystem.isInActiveChapter(key) ?
                    plotTreeSystem.getVariable(plotTreeSystem.getCompleteVariable(key), null) : -1;
                int goalValue = plotTreeSystem.getCompleteValue(key);
                PlotDiagramState plotState = convertPlotDiagramState(plotTreeSystem.getStatus(key));

                singlePlotItem.setState(plotState);

                singlePlotItem.setAppearance(plotSprite, key, plotTitle, plotDesc, currValue, goalValue);
                // The same handler is assigned on every redraw, so each slot reports back to this
                // view.
                singlePlotItem.setOnClickClaim(onClickClaimAction);
            }
        }
        #endregion

        #region Helper
        //To convert QSeed plotstatus to plotstate view
        private PlotDiagramState convertPlotDiagramState(QSeed.Modules.PlotTree.EPlotStatus _plotStatus)
        {
            // Inactive maps to LOCKED; any status outside the four listed cases falls through to
            // CLAIMED.
            switch (_plotStatus)
            {
                case QSeed.Modules.PlotTree.EPlotStatus.Inactive:
                    return PlotDiagramState.LOCKED;

                case QSeed.Modules.PlotTree.EPlotStatus.Active:
                    return PlotDiagramState.ACTIVE;

                case QSeed.Modules.PlotTree.EPlotStatus.Completed:
                    return PlotDiagramState.COMPLETED;

                case QSeed.Modules.PlotTree.EPlotStatus.Claimed:
                    return PlotDiagramState.CLAIMED;
            }
            return PlotDiagramState.CLAIMED;
        }
        #endregion

        #region Action Button
        /// <summary>
        /// Forwards only the clicked slot's plot key; with no callback registered it just logs a
        /// warning.
        /// </summary>
        private void onClickClaimAction(SinglePlotItem _claimedPlotItem)
        {
            if (onClickClaimPlot != null)
                onClickClaimPlot(_claimedPlotItem.getPlotKey());
            else
                Debug.LogWarning("Callback OnClickClaimPlot is Null");
        }

        internal void setOnClickClaimPlot(System.Action<string> _onClickClaimPlot)
        {
            onClickClaimPlot = _onClickClaimPlot;
        }
        #endregion
    }
}
