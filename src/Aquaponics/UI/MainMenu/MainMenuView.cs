/*
 * Drives the main menu. On awake it loads the Seed facade and languages, starts the menu music and
 * picks the full or demo logo. On start it subscribes to language changes, labels the buttons,
 * shows the version and clears saved transients. It also registers the early-access deprecation
 * rule and hides Load Game when no "default" save exists. The button handlers put New Game behind
 * an overwrite confirmation, block Load Game for deprecated saves and confirm before quitting. The
 * pause-menu player state is added on start and removed on destroy.
 */
using Aquaponics.Lang;
using Aquaponics.Player;
using Aquaponics.SaveLoad;
using RENNOVIA.utils;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.Data;
using Quantum.Seed.Data.Trackers;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.MainMenu;
using Quantum.Seed.Modules.SaveLoad;
using Quantum.Seed.Modules.Scene;
using Quantum.Seed.Modules.ServerRequest.EventTracker;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;

namespace Aquaponics.UI.MainMenu
{
    /// <summary>
    /// Translation keys for menu text, where each value is also the source text passed to
    /// translate. Inside this namespace this LangKey is found before the one in Aquaponics.UI.
    /// </summary>
    public class LangKey
    {
        public const string NEW_GAME = "New Game";
        public const string LOAD_GAME = "Load Game";
        public const string SETTINGS = "Settings";
        public const string QUIT_GAME = "Quit Game";
        public const string NEW_GAME_CONFIRMATION = "You already have saved data. Would you like to start a new game?";
        public const string QUIT_GAME_CONFIRMATION_MESSAGE = "Are you sure you want to quit the game?";
        public const string YES = "Yes";
        public const string NO = "No";
        public const string SAVE_DATA_DEPRECATED_TITLE = "Unsupported Save Data Detected";
        public const string SAVE_DATA_DEPRECATED_MESSAGE = "An older version of saved data has been detected, and the saved file is no longer supported. Please start a New Game.";
        public const string UNDERSTAND = "Understand";
    }

    public class MainMenuView : MainMenuLogic, Quantum.Seed.Modules.Language.ILangSubscriber
    {
        [SerializeField] private Transform logoFull;
        [SerializeField] private Transform logoDemo;
        [SerializeField] private TextMeshProUGUI versionTxt;
        [SerializeField] private SettingView settingView;

        protected override void onAwake()
        {
            base.onAwake();
            // Loading in onAwake puts the facade and languages in place before onStart subscribes
            // to Lang and translates the labels.
            load();
        }

        protected override void onStart()
        {
            base.onStart();
            Quantum.Seed.Facades.Seed.Lang.subscribe(this);
            refreshTranslatedTexts();
            versionTxt.SetText(Seed.Version.getVersion());

            TransientDestroyer.destroyAllSavedTransients();
            // Registered on start, before any button click can ask whether the "default" save is
            // deprecated.
            Seed.SaveLoad.addDeprecationConfig(new EarlyAccessDeprecationConfig());

            if (!isSaveDataExists())
                loadGameButton.gameObject.SetActive(false);

            // Paired with the removal in OnDestroy, so the menu counts as an open pause menu for
            // exactly its lifetime.
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenPauseMenu);
        }

        private bool isSaveDataExists()
        {
            return Seed.SaveLoad.isSaveDataExists("default");
        }

        private void OnDestroy()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenPauseMenu);

            Seed.Lang.unsubscribe(this);
        }

        private void load()
        {
            DDOLSingleton<Quantum.Seed.Facades.Seed>.getInstance().load();
            System.Collections.Generic.List<string> availableLangIds = LangId.getAllLangIds();
            Seed.Lang.load(availableLangIds);

            DDOLSingleton<SoundManager>.getInstance().playWithFade("BGM", "Sounds/BGM/MainMenu", 1.0f, loop: true, fadeIn: true);

            refreshLogo();
        }

        private void refreshLogo()
        {
            bool isDemo = Seed.Version.isDemoVersion();
            logoFull.gameObject.SetActive(!isDemo);
            logoDemo.gameObject.SetActive(isDemo);
        }

        /// <summary>
        /// With no existing save the game starts at once. Otherwise confirmNewGame runs only if the
        /// player accepts the dialog.
        /// </summary>
        protected override void onClickNewGame()
        {
            if (!isSaveDataExists()) {
                confirmNewGame();
                return;
            }

            // These literals equal LangKey.NEW_GAME and NEW_GAME_CONFIRMATION, so they resolve to
            // the same translations.
            string title = "New Game".translate();
            string message = "You already have saved data. Would you like to start a new game?".translate();
            GlobalConfirmationView.getInstance().showConfirmation(title, message, confirmNewGame);

        }
        /// <summary>
        /// Lets the base class handle the click, then loads the gameplay scene asynchronously.
        /// </summary>
        private void confirmNewGame()
        {
            base.onClickNewGame();
            Seed.Scene.loadSceneAsync("GameplayScene");
        }

        protected override void onClickLoadGame()
        {
            // A deprecated "default" save never reaches the base handler or the load scene; the
            // player only gets a one-button notice.
            if(Seed.SaveLoad.isSaveDataDeprecated("default"))
            {
                notifyDeprecatedSaveData();
                return;
            }

            base.onClickLoadGame();
            Seed.Scene.loadSceneAsync("LoadDataScene");
        }

        private void notifyDeprecatedSaveData()
        {
            string title = LangKey.SAVE_DATA_DEPRECATED_TITLE.translate();
            string message = LangKey.SAVE_DATA_DEPRECATED_MESSAGE.translate();
            string yes = LangKey.UNDERSTAND.translate().ToUpper();

            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, yes);
        }

        protected override void onClickSettings()
        {
            base.onClickSettings();
            settingView.show();
        }


        /// <summary>
        /// The base handler runs first. Quitting happens only through confirmQuitGame, when the
        /// player picks yes.
        /// </summary>
        protected override void onClickQuitGame()
        {
            base.onClickQuitGame();
            showConfirmationQuitGame();
        }

        private void showConfirmationQuitGame()
        {
            string title = LangKey.QUIT_GAME.translate().ToUpper();
            string message = LangKey.QUIT_GAME_CONFIRMATION_MESSAGE.translate();
            string yes = LangKey.YES.translate();
            string no = LangKey.NO.translate();

            GlobalConfirmationView.getInstance().showConfirmation(title, message, confirmQuitGame, _customYesText: yes, _customNoText: no);
        }

        private void confirmQuitGame()
        {
            // Tracking comes first so the quit event is sent before the application is asked to
            // quit.
            sendTrackerQuitGame();
            quitGame();
        }

        private void sendTrackerQuitGame()
        {
            Seed.Tracker.track(EEventTracker.QUIT_GAME, null, null, EnumFormatter.NONE);
        }

        private void quitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// Public as part of ILangSubscriber; onStart also calls it once after subscribing. It sets
        /// each button's child text to the upper-cased translation.
        /// </summary>
        public void refreshTranslatedTexts()
        {
            newGameButton.transform.setChildText(LangKey.NEW_GAME.translate().ToUpper());
            loadGameButton.transform.setChildText(LangKey.LOAD_GAME.translate().ToUpper());
            settingsButton.transform.setChildText(LangKey.SETTINGS.translate().ToUpper());
            quitGameButton.transform.setChildText(LangKey.QUIT_GAME.translate().ToUpper());
        }
    }
}
