/*
 * Feeds the daily report manager a day's figures, shows the report through the store's mediator
 * and checks the rendered values. It then checks what the next-day button resets. The values of
 * individual rows are read from children of the report view, found by name.
 */
using Aquaponics.Clock;
using Aquaponics.Player;
using Hydroponic.DailyReport;
using Quantum.Core.Common;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class DailyReportTests : StaffFixture
    {
        [Fact]
        public void TheReportShowsTheDaysMetricsAndStartNextDayAdvancesTheDay()
        {
            startNewGame();
            // What the till, the tablet and the store add during the day.
            DailyReportManager.getInstance().addTotalCustomerToday(4);
            DailyReportManager.getInstance().addPlantSoldToday(6);
            DailyReportManager.getInstance().addIncomeToday(1200);
            DailyReportManager.getInstance().addHireEmployeeToday(300);
            DailyReportManager.getInstance().addSeedPurchaseToday(100);

            // The store's "continue next day" confirmation shows the report.
            Object.FindObjectOfType<DailyReportToFarmStoreMediator>().showDailyReport();
            run("wait 0.1");
            string report = screenText();
            Assert.Contains("Day 1", report);
            Assert.Contains("-$300", report);
            // "-$300" is the hire cost, and "$800" matches 1200 income less 300 for hiring and 100
            // for seeds.
            Assert.Contains("$800", report);
            Assert.Equal("4", row("totalCustomers_txt"));
            Assert.Equal("6", row("vegetablesSold_txt"));
            Assert.Equal("+$1,200", row("income_txt"));
            // Player interaction is off while the report is shown; the next-day button turns it
            // back on.
            Assert.False(InputManager.Player.Interact.enabled);

            run("click startNextDay_btn");
            Assert.False(Object.FindObjectOfType<DailyReportView>().GetComponent<Canvas>().enabled);
            Assert.StartsWith("Day 2", text("day_txt"));
            Assert.StartsWith("07:0", text("clock_txt"));
            Assert.True(InputManager.Player.Interact.enabled);
            // Starting the next day also clears today's income to 0.
            Assert.Equal(0, DailyReportManager.getInstance().getIncomeToday());
        }

        private static string row(string _name)
        {
            // Each row is a child named after its metric, with the shown value under value_txt.
            return Object.FindObjectOfType<DailyReportView>().transform.Find(_name + "/value_txt").GetComponent<TMPro.TMP_Text>().text;
        }
    }
}
