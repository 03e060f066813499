/*
 * Drives the main menu through GameFixture's typed commands and checks what each job leaves in
 * files, PlayerPrefs, the network client and dialog texts. A test that needs a second start calls
 * EngineLoop.Reset before booting again, so that start works from what the first left on disk or
 * in PlayerPrefs. Texts come from the one object found by name, without GrowingFixture's check
 * that its canvas is shown.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Aquaponics.Player;
using Aquaponics.UI.MainMenu;
using Mirror;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.ServerRequest;
using TMPro;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Game
{
    public class MenuJobTests : GameFixture
    {
        private static string text(string _name)
        {
            return GameObject.Find(_name).GetComponent<TMP_Text>().text;
        }

        [Fact]
        public void SaveBackToMenuAndLoadRestoresTheGame()
        {
            startNewGame();
            // The money is changed before saving, so the money_txt read after loading reflects a
            // value the save had to carry.
            Seed.Player.toHFS().updateMoney(300);
            run("action UI/TogglePauseMenu");
            run("click savegame_btn");
            run("click yes_btn");
            run("wait 0.5");
            Assert.Equal("Game successfully saved.", text("message_txt"));
            Assert.True(Seed.SaveLoad.isSaveDataExists("default"));
            run("click yes_btn");
            run("click mainmenu_btn");
            run("click yes_btn");
            run("wait 1");
            Assert.NotNull(Object.FindObjectOfType<MainMenuView>());
            // Back at the menu with no local player, so the local player seen after loading comes
            // from the load itself.
            Assert.Null(NetworkClient.localPlayer);

            run("click loadGameButton");
            run("wait 2");
            Assert.NotNull(NetworkClient.localPlayer);
            Assert.Equal("$800", text("money_txt"));
        }

        [Fact]
        public void NewGameOverASaveAsksFirst()
        {
            startNewGame();
            // The save is written directly, then the engine is reset and booted again, so the menu
            // starts with a "default" save present.
            Seed.SaveLoad.save("default");
            EngineLoop.Reset();
            boot();
            run("click newGameButton");
            Assert.Equal("You already have saved data. Would you like to start a new game?", text("message_txt"));
            run("click yes_btn");
            run("wait 1");
            Assert.NotNull(NetworkClient.localPlayer);
        }

        [Fact]
        public void ADeprecatedSaveIsNotLoaded()
        {
            // A save with version 2 and empty transients is in place before boot; loading must
            // refuse it and leave the main menu up.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "save-default.json"), "{\"version\":2,\"transients\":{}}");
            boot();
            run("click loadGameButton");
            run("wait 1");
            Assert.Equal("Unsupported Save Data Detected", text("title_txt"));
            Assert.NotNull(Object.FindObjectOfType<MainMenuView>());
        }

        [Fact]
        public void QuitAsksThenSendsItsEventBeforeTheProgramEnds()
        {
            // Port 0 lets the system choose a free port, which is read and released for the
            // HttpListener to take.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using HttpListener service = new HttpListener();
            service.Prefixes.Add(address);
            service.Start();
            string received = "";
            // Every request body reaching the listener is appended to received.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = service.GetContext();
                    received += new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.Close();
                }
            });
            string previous = System.Environment.GetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING);
            // The server request client takes its address from this setting; finally puts the old
            // value back for later tests.
            System.Environment.SetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING, address);
            try
            {
                boot();
                run("click quitGameButton");
                Assert.False(Application.isQuitting);
                run("click yes_btn");
                Assert.True(player.hasQuit);
                // The program is ended before received is checked, so the quit event had to go out
                // before the end.
                player.stop();
            }
            finally
            {
                System.Environment.SetEnvironmentVariable(ServerRequestClient.ADDRESS_SETTING, previous);
            }
            Assert.Contains("QUIT_GAME", received);
        }

        [Fact]
        public void SettingsApplyKeepsBackRollsBackAndTheNextStartShowsWhatWasApplied()
        {
            boot();
            run("click settingsButton");
            run("slide masterVolume_slider 0.5");
            run("slide cameraSensitivity_slider 1.7");
            run("select maxFps_dropdown 1");
            run("click applySetting_btn");
            run("slide bgmVolume_slider 0.1");
            // A change made after Apply is dropped on close: master volume keeps 0.5, background
            // volume stays unset (the 0.25 default) or unchanged, and the reopened window has
            // nothing to apply.
            run("click closeSetting_btn");
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume"));
            Assert.NotEqual(0.1f, PlayerPrefs.GetFloat("BGMVolume", 0.25f));
            run("click settingsButton");
            Assert.NotEqual(0.1f, GameObject.Find("bgmVolume_slider").GetComponent<UnityEngine.UI.Slider>().value);
            Assert.False(GameObject.Find("applySetting_btn").GetComponent<UnityEngine.UI.Button>().interactable);

            // the next start shows the applied values, with nothing left to apply
            EngineLoop.Reset();
            // With the frame rate cleared to -1, the 60 checked after boot comes from startup
            // applying the saved maxFps choice, dropdown index 1.
            Application.targetFrameRate = -1;
            boot();
            Assert.Equal(60, Application.targetFrameRate);
            run("click settingsButton");
            Assert.Equal("Camera Sensitivity (1.7)", text("cameraSensitivity_txt"));
            Assert.False(GameObject.Find("applySetting_btn").GetComponent<UnityEngine.UI.Button>().interactable);

            // Default previews the defaults, and Apply keeps them
            run("click defaultSetting_btn");
            // Default only previews; Apply writes the default camera sensitivity, 1, to
            // PlayerPrefs.
            run("click applySetting_btn");
            Assert.Equal(1f, PlayerPrefs.GetFloat("CameraSensitivity"));
        }
    }
}
