/*
 * Boots to the main menu and checks the demo build: there is no load button, and the demo logo
 * shows instead of the full one. Clicking new game must then remove the menu, spawn the local
 * player and show $500 and day 1 on the HUD.
 */
using Aquaponics.UI.MainMenu;
using HUD;
using Mirror;
using TMPro;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Game
{
    public class StartTests : GameFixture
    {
        [Fact]
        public void BootReachesTheDemoMenuThenNewGameSpawnsThePlayerWith500()
        {
            boot();
            MainMenuView menu = Object.FindObjectOfType<MainMenuView>();
            Assert.NotNull(menu);
            Assert.False(GameObject.Find("loadGameButton"));
            Assert.True(GameObject.Find("logoDemo"));
            Assert.False(GameObject.Find("logoFull"));

            run("click newGameButton");
            // The one-second wait lets the new game load before the menu's absence is checked.
            run("wait 1");
            Assert.Null(Object.FindObjectOfType<MainMenuView>());
            Assert.NotNull(NetworkClient.localPlayer);
            Assert.Equal("$500", GameObject.Find("money_txt").GetComponent<TMP_Text>().text);
            Assert.StartsWith("Day 1", GameObject.Find("day_txt").GetComponent<TMP_Text>().text);
        }
    }
}
