using System.Linq;
using Aquaponics.Tablet;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Story
{
    public class TabletTests : StoryFixture
    {
        [Fact]
        public void TheTabletOpensOnMyStoryWithTheDemoLockedChaptersAndSwitchesTabs()
        {
            startStory();
            TabletView tablet = Object.FindObjectOfType<TabletView>();
            run("action UI/ToggleTablet");
            Assert.True(tablet.isShown());
            Assert.Contains("CHAPTER 1", texts("storeLevel"));
            Assert.True(GameObject.Find("myStoryPanel"));
            // Chapter 1 and the 13 chapters the demo shows locked.
            Assert.Equal(14, Object.FindObjectsOfType<ChapterSelectionItem>().Length);
            Assert.Contains("CHECK YOUR BALANCE", texts("PlotDiagram"));

            Object.FindObjectsOfType<ChapterSelectionItem>()[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(GameObject.Find("BuyFullVersionInfo"));

            run("click cashflowButton/tab_btn");
            Assert.False(GameObject.Find("myStoryPanel"));

            run("action UI/ToggleTablet");
            Assert.False(tablet.isShown());
        }

        /// <summary>
        /// The test scene: its proxy starts the demo tree; the debug keys open the tablet and the daily report,
        /// and complete the first active key (Check Your Balance), which then shows its CLAIM.
        /// </summary>
        [Fact]
        public void TheTestTabletSceneOpensTheTabletAndReportAndCompletesTheFirstKey()
        {
            player = new Host.Player();
            player.start("TestTablet");
            run("wait 1");
            run("action UI/ToggleTablet");
            Assert.True(Object.FindObjectOfType<TabletView>().isShown());
            Assert.Contains("CHECK YOUR BALANCE", texts("PlotDiagram"));
            Assert.Equal(EPlotStatus.Active, tree.getStatus("check-balance"));

            run("action DebugMode/CompleteObjective");
            run("wait 0.5");
            Assert.Equal(EPlotStatus.Completed, tree.getStatus("check-balance"));
            run("click claim_btn");
            Assert.Equal(EPlotStatus.Claimed, tree.getStatus("check-balance"));
            // The seed shop lists the game's commodities.
            run("click buySeedButton/tab_btn");
            Assert.Contains("Romaine Lettuce", texts("buySeedPanel"));
            // The employee tab builds its rows with no employee manager in the scene.
            run("click employeeButton/tab_btn");
            Assert.True(shownText("Budi"));

            run("action UI/ToggleTablet");
            run("action DebugMode/ShowDailyReport");
            Assert.False(Object.FindObjectOfType<TabletView>().isShown());
            Assert.True(Object.FindObjectOfType<Hydroponic.DailyReport.DailyReportView>().isShown());
        }
    }
}
