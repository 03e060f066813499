using System.Linq;
using Aquaponics.Tablet;
using ChartGraph;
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
            Assert.Equal(15, Object.FindObjectOfType<WindowGraph>().Values.Count);

            run("action UI/ToggleTablet");
            Assert.False(tablet.isShown());
        }
    }
}
