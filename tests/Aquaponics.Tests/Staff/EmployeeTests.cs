/*
 * Hires, configures and fires employees through the tablet's Employee tab, then checks the money,
 * the daily report, the story variable, the manager's records and what the employee does. A new
 * game starts with $500, so hiring Budi for $300 leaves $200, which is short of Sari's $400. Both
 * firing and an ended contract remove the employee only after the current task, so the tests wait
 * that out.
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Player;
using Hydroponic.DailyReport;
using Hydroponic.EmployeeSystem;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.PlotTree;
using TMPro;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class EmployeeTests : StaffFixture
    {
        [Fact]
        public void HiredFromTheTabletForItsCostSpawnsAtTheDeployPointWithItsNameTagAndStrolls()
        {
            startNewGame();
            openEmployeeTab();
            Assert.Contains("Budi | Rookie", screenText());
            Assert.Contains("Hire For $300 / 7 Day(s)", screenText());

            run("click hireButton");
            run("wait 0.1");
            // $500 less the $300 hire cost leaves $200.
            Assert.Equal(200, Seed.Player.toHFS().getMoney());
            Assert.Equal(300, DailyReportManager.getInstance().getHireEmployeeToday());
            // The plot tree variable counts employees owned, here one.
            Assert.Equal(1, PlotTreeSystem.getInstance().getVariable("employee-owned"));
            Assert.Equal(1, manager.getCountEmployee());
            Assert.Equal(7, manager.getRemainingContract(1));
            Assert.Contains("Hired", screenText());
            Assert.Contains("Contract Ends in\n7 Day(s)", screenText());
            Assert.Contains("Fire Employee", screenText());
            OnlineEmployee budi = Object.FindObjectOfType<OnlineEmployee>();
            Assert.StartsWith("BUDI", budi.GetComponentInChildren<TextMeshPro>().text);
            // Nothing to farm yet: the farmer strolls within 3 m of the deploy point, then idles.
            Assert.Equal(EEmployeeAction.Move, budi.getData().getCurrentAction());
            // peekNextAction shows the queued action: the stroll is followed by idling.
            Assert.Equal(EEmployeeAction.Idle, budi.getData().peekNextAction().getAction());
            run("wait 1.5");
            Assert.Equal(EEmployeeAction.Idle, budi.getData().getCurrentAction());
            // The 0.5 to 3.5 m band around the deploy point (4, 0, -3) allows a stroll of up to 3
            // m plus some margin.
            Assert.InRange(Vector3.Distance(new Vector3(4f, 0f, -3f), budi.transform.position), 0.5f, 3.5f);
        }

        [Fact]
        public void AfterTheFarmerTheBalanceIsShortOfTheBuildersCostAndHerHireButtonTakesNoClick()
        {
            startNewGame();
            openEmployeeTab();
            run("click hireButton");
            run("wait 0.1");

            // The first shown hire button is now Sari's: $400 of the $200 left.
            UnityEngine.UI.Button sari = Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == "hireButton" && b.gameObject.activeInHierarchy);
            // The button is not interactable, so the click that follows changes neither money nor
            // hires.
            Assert.False(sari.interactable);
            run("click hireButton");
            run("wait 0.1");
            Assert.False(manager.isEmployeeHired(2));
            Assert.Equal(200, Seed.Player.toHFS().getMoney());
        }

        [Fact]
        public void RoleAndPrioritiesFromThePopupThenFiredEmployeeLeavesAfterTheTask()
        {
            startNewGame();
            openEmployeeTab();
            run("click hireButton");
            run("wait 0.1");
            OnlineEmployee budi = Object.FindObjectOfType<OnlineEmployee>();

            EEmployeeWorkType role = budi.getActiveRole();
            // The role dropdown rejects option 3, and the role stays as it was.
            Assert.False(player.execute("select dropDownActiveRole 3"));
            Assert.Equal(role, budi.getActiveRole());

            // The row's prioritize button opens the popup; Harvest first, Planting off.
            run("click prioritize_btn");
            // Option 2 in the first slot puts Harvest first; Maintenance ends up in the third
            // slot.
            run("select priority1/dropdown 2");
            run("wait 0.1");
            // Turning off the second slot's toggle gives active priorities true, false, true.
            run("click priority2/activeToggle");
            run("click ok_btn");
            Assert.Equal(EEmployeeFarmerStats.Harvest, budi.getPrioritizeTask()[0]);
            Assert.Equal(EEmployeeFarmerStats.Maintenance, budi.getPrioritizeTask()[2]);
            Assert.Equal(new List<bool> { true, false, true }, budi.getActivePriorities());
            // The same order is stored in the player's data under persistent id 1.
            Assert.Equal(budi.getPrioritizeTask(), Seed.Player.toHFS().getEmployeePrioritizeStats(1));
            Assert.Contains("Budi | Rookie | Harvest", screenText());

            run("click fireButton");
            run("click yes_btn");
            Assert.Contains("Firing in progress...", screenText());
            // After confirming, the employee stays hired while the current task finishes; 8 s
            // allows for that and for leaving.
            Assert.True(manager.isEmployeeHired(1));
            run("wait 8");
            Assert.False(manager.isEmployeeHired(1));
            // Unity's overloaded == treats a destroyed object as null; Assert.Null only checks the
            // reference, so it would not.
            Assert.True(budi == null);
            Assert.Contains("Budi left the job.", screenText());
            Assert.DoesNotContain("Fire Employee", screenText());
        }

        [Fact]
        public void ContractBelowZeroDaysEndsTheJobWhenTheTaskIsDone()
        {
            Random.InitState(3);
            startNewGame();
            hire(1);
            // Seven decrements take the 7-day contract to zero, which does not yet count as ended.
            for (int day = 0; day < 7; day++)
            {
                manager.server_decreaseContractDays();
            }
            Assert.False(manager.isAnyContractEnded());
            // on seed 3 a stroll ends right at its point: that walk too must end
            run("wait 100");
            // At zero days the employee is still hired after 100 s of play.
            Assert.True(manager.isEmployeeHired(1));

            // An eighth decrement puts the contract below zero, which ends it; 6 s covers
            // finishing the task and leaving.
            manager.server_decreaseContractDays();
            Assert.True(manager.isAnyContractEnded());
            run("wait 6");
            Assert.False(manager.isEmployeeHired(1));
        }
    }
}
