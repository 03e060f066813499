/*
 * Covers the debug-mode keys and the management machine. The first test adds money and toggles the
 * debug labels on a hired farmer. The second opens the machine by interacting at its screen, then
 * checks the camera priority, the panel's raycaster, the cursor lock and the tab switching, and
 * finally logs out.
 */
using Aquaponics.DebugMode;
using Cinemachine;
using Hydroponic.EmployeeSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class DebugAndMachineTests : StaffFixture
    {
        [Fact]
        public void DebugKeysAddMoneyAndToggleTheEmployeeLabels()
        {
            startNewGame();
            OnlineEmployee budi = hire(1);

            run("action DebugMode/AddMoney");
            run("wait 0.1");
            // The game starts with $500 and the hire costs $300, leaving $200; AddMoney then adds
            // $10,000, giving $10,200.
            Assert.Equal("$10,200", text("money_txt"));

            run("action DebugMode/ToggleNPCDebugUI");
            EmployeeDebugUI label = budi.GetComponentInChildren<EmployeeDebugUI>();
            Assert.NotNull(label);
            run("wait 0.5");
            run("action DebugMode/ToggleNPCDebugUI");
            run("wait 0.1");
            // The second toggle removes the label component itself, not just its visibility.
            Assert.Null(budi.GetComponentInChildren<EmployeeDebugUI>());
        }

        [Fact]
        public void TheManagementMachineOpensOnUseSwitchesTabsAndLogsOut()
        {
            startNewGame();
            CinemachineVirtualCamera camera = GameObject.Find("MachineCamera").GetComponent<CinemachineVirtualCamera>();
            GraphicRaycaster raycaster = GameObject.Find("ManagementPanel").GetComponent<GraphicRaycaster>();
            Assert.False(raycaster.enabled);
            // While the panel's raycaster is off, the stock tab cannot be clicked, so execute
            // returns false.
            Assert.False(player.execute("click stockTab"));

            run("goto ManagementMachine/Screen");
            run("wait 0.1");
            run("action Player/Interact");
            // Raising the machine camera to 15 switches the view to it; logging out sets it back
            // to 5.
            Assert.Equal(15, camera.m_Priority);
            Assert.True(raycaster.enabled);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            run("click stockTab");
            Assert.True(GameObject.Find("ManagementPanel").transform.Find("stockContent").gameObject.activeSelf);
            Assert.False(GameObject.Find("ManagementPanel").transform.Find("seedContent").gameObject.activeSelf);

            run("click logoutBtn");
            Assert.Equal(5, camera.m_Priority);
            Assert.False(raycaster.enabled);
            // Logging out locks the cursor again, as first-person play expects.
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }
    }
}
