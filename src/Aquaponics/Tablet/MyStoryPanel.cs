/*
 * Shows the story chapters and the plot diagram for the selected one. On start it loads the image
 * and line databases. The first refresh while the panel is active subscribes to the plot tree,
 * builds the chapter list, and wires the chapter-change and claim callbacks. Each refresh then
 * jumps to the latest chapter and redraws its diagram, and every plot tree notification triggers
 * such a refresh. Demo builds append extra chapter names, and selecting any of them draws the
 * locked key instead.
 */
using System;
using System.Collections.Generic;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using Quantum.Seed.Modules.PlotTree;
using System.Threading.Tasks;
using Aquaponics.PlotTreeMediator;
using Hydroponic;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Seed.Facades;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class MyStoryPanel : MonoObject, ITabletPanelView, ILangSubscriber, IPlotTreeSubscriber
    {
        [Header("Reference Database")] [SerializeField]
        PlotImageDatabase plotImageDatabase;

        [SerializeField]
        PlotLineDatabase plotLineDatabase;


        [Header("Reference Object")] [SerializeField]
        ChapterSelectionArea chapterSelectionArea;

        [SerializeField] PlotDiagramView plotDiagramView;

        private IPlotTreeSystem plotTreeSystem;

        private string currentChapterSelected = "";
        private List<string> chapterList = new();

        /// <summary>
        /// Appended after the plot tree's own chapters only in demo builds, while onChangeChapter
        /// checks membership in this list whatever the version.
        /// </summary>
        private readonly List<string> extraDemoLockedChapters = new()
        {
            "Build the Team",
            "Lettuce Expansion",
            "PVC Pipe Growbed",
            "Advanced Nutrients",
            "Aquaponics Era",
            "Fish Fish Fish!",
            "Special Plants",
            "Planting Medium",
            "Big Fish Big Challenge",
            "We are Tycoons",
            "Global Expansion",
            "Sustainable Mastery",
            "Innovation Empire"
        };

        /// <summary>
        /// Passed with every diagram update to getKeysPerLevel.
        /// </summary>
        internal static string EMPTY_PLOT_CHECKER = "{EMPTY}";
        /// <summary>
        /// Diagram key drawn instead of any demo-locked chapter name.
        /// </summary>
        internal static string LOCKED_CHAPTER = "(Locked)";

        private async Task refreshSystem()
        {
            Debug.Log("refresh story");
            await plotImageDatabase.load();
            await plotLineDatabase.load();
        }


        protected override async void onStart()
        {
            base.onStart();
            await refreshSystem();
        }

        /// <summary>
        /// Set at the end of initializeDataToPlotView so that setup, including addSubscriber, runs
        /// only once.
        /// </summary>
        bool isInitialized;

        private void initializeDataToPlotView()
        {
            plotTreeSystem = PlotTreeSystem.getInstance();
            plotTreeSystem.addSubscriber(this);

            // Replaced with the plot tree's list and then extended; it must not be empty, since
            // element 0 is selected below.
            chapterList = plotTreeSystem.getChapters();
            addDemoLockedChapters();

            chapterSelectionArea.initialize(chapterList);
            chapterSelectionArea.setOnChangeChapter(onChangeChapter);

            plotDiagramView.init(plotImageDatabase, plotLineDatabase, plotTreeSystem);
            plotDiagramView.setOnClickClaimPlot(onClickClaimPlot);

            currentChapterSelected = chapterList[0];
            updateDiagramView(chapterList[0]);

            isInitialized = true;
        }

        private void addDemoLockedChapters()
        {
            if (Seed.Version != null && Seed.Version.isDemoVersion())
            {
                for (int i = 0; i < extraDemoLockedChapters.Count; i++)
                {
                    // Example: a plot tree with 3 chapters in a demo build gives 16 entries, of
                    // which the last 13 come from extraDemoLockedChapters.
                    chapterList.Add(extraDemoLockedChapters[i]); 
                }
            }
        }

        private void updateChapterSelectionView(string _chapterKeySelected)
        {
            chapterSelectionArea.setActiveToChapter(_chapterKeySelected);
        }


        private void updateDiagramView(string _chapterKeySelected)
        {
            string key = _chapterKeySelected;
            string emptyPlotChecker = EMPTY_PLOT_CHECKER;

            var plotLevels = plotTreeSystem.getKeysPerLevel(key, emptyPlotChecker);

            plotDiagramView.updateDiagramView(key, plotLevels);
        }

        private void onChangeChapter(string _chapterKeySelected)
        {
            bool isLockedChapter = extraDemoLockedChapters.Contains(_chapterKeySelected);
            
            // Example: selecting "Global Expansion" draws the diagram for "(Locked)"; the
            // selection area itself is not changed here.
            currentChapterSelected = isLockedChapter ? LOCKED_CHAPTER : _chapterKeySelected;
            
            updateDiagramView(currentChapterSelected);
        }

        private void onClickClaimPlot(string _plotKeyClaimed)
        {
            string key = _plotKeyClaimed;
            Debug.Log("Plot Key: " + key + " CLAIMED");
            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                // The claim goes through the mediator when it exists and directly to the plot tree
                // otherwise. In both cases the panel refreshes afterwards.
                PlotTreeMediatorHFS.getInstance().claim(key);
            }
            else
            {
                plotTreeSystem.claim(key);
            }
            refreshPanel();
        }


        public void refreshPanel()
        {
            // While the panel is hidden, refresh does nothing, including first-time setup. State
            // is read fresh on the next refresh while the panel is active.
            if (!gameObject.activeInHierarchy)
                return;

            if (!isInitialized)
            {
                Debug.Log("initialize story panel");
                initializeDataToPlotView();
            }

            // Always resets the view to the latest chapter, replacing any chapter the player had
            // picked.
            this.currentChapterSelected = plotTreeSystem.getLatestChapterName();
            setViewToChapter(currentChapterSelected);
        }

        /// <summary>
        /// Keeps the selection area and the diagram on the same chapter, and records that chapter
        /// as the current selection.
        /// </summary>
        public void setViewToChapter(string _chapterKey)
        {
            currentChapterSelected = _chapterKey;
            updateChapterSelectionView(_chapterKey);
            updateDiagramView(_chapterKey);
        }

        public string getLatestChapterName()
        {
            return plotTreeSystem.getLatestChapterName();
        }

        public int getLatestChapterIndex()
        {
            return plotTreeSystem.getLatestChapterNumber();
        }

        public void setActive(bool _active)
        {
            gameObject.SetActive(_active);
        }

        /// <summary>
        /// Each of these plot tree notifications runs a full refreshPanel, which jumps back to the
        /// latest chapter.
        /// </summary>
        public void onPlotKeyCompleted(string _key)
        {
            refreshPanel();
        }

        public void onPlotKeyActivated(string _key)
        {
            refreshPanel();
        }

        public void onPlotKeyClaimed(string _key)
        {
            refreshPanel();
        }

        public void onPlotVariableUpdated(string _variable, int _value)
        {
            refreshPanel();
        }

        public void onPlotTreeCompleted()
        {
        }

        public void refreshTranslatedTexts()
        {
        }
    }
}
