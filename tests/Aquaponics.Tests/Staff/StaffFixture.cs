using System.Linq;
using Aquaponics.Clock;
using Aquaponics.Tests.Game;
using Hydroponic.EmployeeSystem;
using TMPro;
using UnityEngine;

namespace Aquaponics.Tests.Staff
{
    /// <summary>A new game with the staff objects of the gameplay scene at hand.</summary>
    public abstract class StaffFixture : GameFixture
    {
        /// <summary>The clock is a process-wide singleton: each test starts at a minute a second.</summary>
        protected StaffFixture()
        {
            ClockManager.getInstance().setUpdateInterval(1f);
        }

        /// <summary>
        /// A new game with the store opened as the story has it: the farm store keeps the clock paused
        /// at a day's start until the store is open.
        /// </summary>
        protected new void startNewGame()
        {
            base.startNewGame();
            openStore();
        }

        protected OnlineEmployeeManager manager => Object.FindObjectOfType<OnlineEmployeeManager>();

        /// <summary>Hires from the tablet's Employee tab, paying the row's cost: 1 Budi (farmer), 2 Sari (builder).</summary>
        protected OnlineEmployee hire(int _persistentId)
        {
            openEmployeeTab();
            run("click hireButton#" + _persistentId);
            run("action UI/ToggleTablet");
            run("wait 0.3");
            return Object.FindObjectsOfType<OnlineEmployee>().Single(e => e.getData().getPersistentId() == _persistentId);
        }

        /// <summary>The tablet opened on its Employee tab: a row per employee of the catalogue.</summary>
        protected void openEmployeeTab()
        {
            run("action UI/ToggleTablet");
            run("wait 0.1");
            run("click employeeButton/tab_btn");
            run("wait 0.1");
        }

        /// <summary>Runs the game until the employee's current action is that one (at most that many seconds).</summary>
        protected void waitFor(OnlineEmployee _employee, EEmployeeAction _action, float _seconds)
        {
            for (float t = 0f; t < _seconds && _employee.getData().getCurrentAction() != _action; t += 0.2f)
            {
                run("wait 0.2");
            }
            Xunit.Assert.Equal(_action, _employee.getData().getCurrentAction());
        }

        protected static string text(string _name)
        {
            return GameObject.Find(_name).GetComponent<TMP_Text>().text;
        }

        /// <summary>Every shown text, as the host's `screen` reads them.</summary>
        protected static string screenText()
        {
            return string.Join(" | ", Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy).Select(t => t.text));
        }
    }
}
