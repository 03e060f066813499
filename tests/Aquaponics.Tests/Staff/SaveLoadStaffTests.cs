/*
 * Saves a game through the pause menu, returns to the main menu and loads the save again. It
 * checks that the hired builder comes back with her id, role, remaining contract and name tag, and
 * that the clock returns with her. It also checks that a kit bought but not yet built is still
 * built by the loaded builder.
 */
using System.Linq;
using Aquaponics.Clock;
using Aquaponics.ConstructionSystem;
using Hydroponic.EmployeeSystem;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class SaveLoadStaffTests : StaffFixture
    {
        [Fact]
        public void SavedEmployeesAndTheClockComeBackOnLoad()
        {
            startNewGame();
            // Id 2 is Sari, the builder.
            hire(2);
            EEmployeeWorkType role = Object.FindObjectOfType<OnlineEmployee>().getActiveRole();
            // One decrement takes her 7-day contract to 6, which the load must keep.
            manager.server_decreaseContractDays();
            // Skipping an hour from the day's opening leaves the clock at 08:0x.
            ClockManager.getInstance().skipNextUnit(EClockUnitType.Hour);
            run("wait 0.1");
            string clock = text("clock_txt");
            Assert.StartsWith("08:0", clock);

            saveToMainMenu();
            // Leaving for the main menu destroys the employees, so the one found after loading was
            // rebuilt from the save.
            Assert.Empty(Object.FindObjectsOfType<OnlineEmployee>());

            run("click loadGameButton");
            run("wait 1");
            OnlineEmployee sari = Assert.Single(Object.FindObjectsOfType<OnlineEmployee>());
            Assert.Equal(2, sari.getData().getPersistentId());
            Assert.Equal(role, sari.getActiveRole());
            Assert.Equal(6, manager.getRemainingContract(2));
            Assert.StartsWith("SARI", sari.GetComponentInChildren<TMPro.TextMeshPro>().text);
            Assert.StartsWith("Day 1", text("day_txt"));
            Assert.StartsWith("08:0", text("clock_txt"));
            // Her row shows her hired, not being fired.
            openEmployeeTab();
            // The row joins her hired status and contract, and no firing text shows, so the loaded
            // employee is not marked as being fired.
            Assert.Contains("Hired | Contract Ends in\n6 Day(s)", screenText());
            Assert.DoesNotContain("Firing in progress...", screenText());
        }

        [Fact]
        public void TheBuilderBuildsAKitThatWasSavedUnbuilt()
        {
            // Seeding Random makes the builder's first stroll the same on each run.
            Random.InitState(1);
            startNewGame();
            hire(2);
            buy(_kit: true);
            saveToMainMenu();
            run("click loadGameButton");
            run("wait 1");
            Assert.NotNull(Object.FindObjectOfType<ConstructionItem>());
            // This allows 10 s, against 5 s in the builder test without a reload.
            waitFor(Object.FindObjectOfType<OnlineEmployee>(), EEmployeeAction.BuildGrowbed, 10f);
        }

        private void saveToMainMenu()
        {
            // Each Confirm answers the dialog the click before it opened; the last wait gives the
            // main menu time to come up before the caller clicks load.
            run("action UI/TogglePauseMenu");
            run("click savegame_btn");
            run("action UI/Confirm");
            run("wait 0.5");
            run("action UI/Confirm");
            run("click mainmenu_btn");
            run("action UI/Confirm");
            run("wait 2.5");
        }
    }
}
