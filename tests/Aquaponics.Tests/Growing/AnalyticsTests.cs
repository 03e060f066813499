/*
 * Checks the growbed analytics in two views, the text shown on focus and the table opened by
 * InteractAlt, before and after planting.
 */
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class AnalyticsTests : GrowingFixture
    {
        /// <summary>An unplanted growbed's table says so; planted, the focus view's success rate and effects, then InteractAlt's table of commodity types, closed by OK.</summary>
        [Fact]
        public void FocusShowsTheSuccessRateAndAltShowsTheTable()
        {
            startWithGrowbed();
            run("goto Growbed(Clone)");
            run("aim Growbed(Clone)/GrowbedModel(Clone)");
            run("action Player/InteractAlt");
            run("wait 0.1");
            Assert.Contains("You have not planted any commodities in this growbed yet.", text("GrowbedAnalyticsUI"));
            run("click ok_btn");

            plantSeeds();
            // The seventeen-second wait lets the seedlings grow, as in the harvest test, so the
            // rate and the table have data.
            run("wait 17");
            run("goto Growbed(Clone)");
            run("aim Growbed(Clone)/GrowbedModel(Clone)");
            run("wait 0.1");
            string focus = text("SpatialGrowbedAnalytics");
            // The expected text comes from the growbed's own rate: 0.75 gives 75, and F0 rounds it
            // to "Success Rate: 75%".
            Assert.Contains("Success Rate: " + (growbed.getNormalizedSuccessRate() * 100).ToString("F0") + "%", focus);
            Assert.Contains("Infected plants reduction: 0.0%", focus);

            run("action Player/InteractAlt");
            run("wait 0.1");
            Assert.Contains("[Plant] Romaine Lettuce (Success: ", text("GrowbedAnalyticsUI"));
            // The total of 4 matches the four seedlings that one click plants from a seed box.
            Assert.Contains("Total: 4,", text("GrowbedAnalyticsUI"));
            run("click ok_btn");
            // text joins nothing into an empty string when no visible text is left under the UI,
            // so "" means the table closed.
            Assert.Equal("", text("GrowbedAnalyticsUI"));
        }
    }
}
