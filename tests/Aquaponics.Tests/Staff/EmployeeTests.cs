using System.Collections.Generic;
using System.Linq;
using Aquaponics.Player;
using EditPrioritize;
using Hydroponic.EmployeeSystem;
using Quantum.Seed.Facades;
using TMPro;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class EmployeeTests : StaffFixture
    {
        [Fact]
        public void HiredEmployeeSpawnsAtTheDeployPointWithItsNameTagAndStrolls()
        {
            startNewGame();
            OnlineEmployee sari = hire(2, EEmployeeWorkType.Builder);

            Assert.True(manager.isEmployeeHired(2));
            Assert.Equal(1, manager.getCountEmployee());
            Assert.Equal(7, manager.getRemainingContract(2));
            Assert.StartsWith("SARI", sari.GetComponentInChildren<TextMeshPro>().text);
            // No kit to build: the builder strolls within 3 m of the deploy point, then idles.
            Assert.Equal(EEmployeeAction.Move, sari.getData().getCurrentAction());
            Assert.Equal(EEmployeeAction.Idle, sari.getData().peekNextAction().getAction());
            run("wait 1.5");
            Assert.Equal(EEmployeeAction.Idle, sari.getData().getCurrentAction());
            Assert.InRange(Vector3.Distance(new Vector3(4f, 0f, -3f), sari.transform.position), 0.5f, 3.5f);
        }

        [Fact]
        public void RoleAndPrioritiesFromThePopupThenFiredEmployeeLeavesAfterTheTask()
        {
            startNewGame();
            OnlineEmployee sari = hire(2, EEmployeeWorkType.Builder);

            manager.changeActiveRole(2, EEmployeeWorkType.Cashier);
            Assert.Equal(EEmployeeWorkType.Cashier, sari.getActiveRole());

            // The employee panel's prioritize button opens the popup; Harvest first, Planting off.
            EditPrioritizeView popup = Object.FindObjectOfType<EditPrioritizeView>(true);
            popup.showPopup(2, "Sari", null, null);
            run("select priority1/dropdown 2");
            run("wait 0.1");
            popup.transform.Find("priority2/activeToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            popup.GetComponentsInChildren<UnityEngine.UI.Button>().First(b => b.name == "ok_btn").onClick.Invoke();
            Assert.Equal(EEmployeeFarmerStats.Harvest, sari.getPrioritizeTask()[0]);
            Assert.Equal(EEmployeeFarmerStats.Maintenance, sari.getPrioritizeTask()[2]);
            Assert.Equal(new List<bool> { true, false, true }, sari.getActivePriorities());
            Assert.Equal(sari.getPrioritizeTask(), Seed.Player.toHFS().getEmployeePrioritizeStats(2));

            manager.fireEmployee(2, true);
            Assert.True(manager.isEmployeeHired(2));
            run("wait 6");
            Assert.False(manager.isEmployeeHired(2));
            Assert.True(sari == null);
            Assert.Contains("Sari left the job.", screenText());
        }

        [Fact]
        public void ContractBelowZeroDaysEndsTheJobWhenTheTaskIsDone()
        {
            startNewGame();
            hire(3, EEmployeeWorkType.Cashier);
            for (int day = 0; day < 7; day++)
            {
                manager.server_decreaseContractDays();
            }
            Assert.False(manager.isAnyContractEnded());
            run("wait 6");
            Assert.True(manager.isEmployeeHired(3));

            manager.server_decreaseContractDays();
            Assert.True(manager.isAnyContractEnded());
            run("wait 6");
            Assert.False(manager.isEmployeeHired(3));
        }
    }
}
