/*
 * Shows and hides a pause menu on an input action, setting or clearing the OpenPauseMenu player
 * state and sending a tracker event each way. Saving and returning to the main menu go through
 * confirmation dialogs. A confirmed save runs a coroutine on this view and then shows a success
 * dialog. A confirmed return unloads the player and network, detaches and destroys the Seed
 * component, then loads the main menu scene. Labels are translated through a language
 * subscription, and OnDestroy undoes that subscription, the input handler and the pause state.
 */
using System;
using Aquaponics.Player;
using Aquaponics.SaveLoad;
using Cinemachine;
using RENNOVIA.utils;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.MainMenu;
using Quantum.Seed.Modules.ServerRequest.EventTracker;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TransformUtil = RENNOVIA.utils.TransformUtil;
using UE = UnityEngine;

namespace Aquaponics.PauseMenu.Scripts
{
    /// <summary>
    /// These strings are passed to translate and act as the lookup keys, so editing a string
    /// changes which translation is found.
    /// </summary>
    public class LangKey
    {
        public const string PAUSE_MENU = "PAUSE MENU";
        public const string RESUME = "Resume";
        public const string SAVE_GAME = "Save Game";
        public const string SETTINGS = "Settings";
        public const string MAIN_MENU = "Main Menu";
        public const string CONFIRMATION_MAIN_MENU_MESSAGE = "Are you sure you want to return to the main menu?{ENTER}Unsaved progress will be lost.";
        public const string YES = "Yes";
        public const string NO = "No";
        public const string CONFIRMATION_SAVE_GAME_MESSAGE = "Do you want to save your game progress?";
        public const string GAME_SUCCESSFULLY_SAVED = "Game successfully saved.";
        public const string OK = "OK";
    }
    public class PauseMenuView : CanvasView, ILangSubscriber
    {
        #region PRIVATE_VARIABLES
        [SerializeField]
        private SettingView settingView;
        [Header("Components")]
        [SerializeField]
        private TMP_Text title_txt;
        [SerializeField]
        private Button resume_btn;
        [SerializeField]
        private Button savegame_btn;
        [SerializeField]
        private Button setting_btn;
        [SerializeField]
        private Button mainmenu_btn;
        #endregion PRIVATE_VARIABLES

        #region METHODS
        protected override void onAwake()
        {
            base.onAwake();
            resume_btn.OnClick(onClickResumeButton);
            savegame_btn.OnClick(onclickSaveGameButton);
            setting_btn.OnClick(onClickSettingButton);
            mainmenu_btn.OnClick(onclickMainMenuButton);
        }
        protected override void onStart()
        {
            base.onStart();
            InputManager.UI.TogglePauseMenu.started += onTogglePauseMenu;
            // This calls the plain view hide, not onHidePauseMenu, so startup sends no resume
            // event and leaves the player state untouched.
            hide();
            Seed.Lang.subscribe(this);
            refreshTranslatedTexts();
        }
        private void onTogglePauseMenu(InputAction.CallbackContext _obj)
        {
            // The same input both opens and closes the menu, depending on whether the view is
            // currently shown.
            if (isShown())
            {
                onHidePauseMenu();
            }
            else
            {
                onShowPauseMenu();
            }
        }
        /// <summary>
        /// Mirrors onShowPauseMenu: it clears the player state, hides the view and sends the resume
        /// event.
        /// </summary>
        private void onHidePauseMenu()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenPauseMenu);
            hide();
            sendTrackerResumeGame();
        }
        protected override void onHide()
        {
            // Clears the event system's selection so that no pause menu button stays selected
            // after the menu closes.
            EventSystem.current.SetSelectedGameObject(null);
            base.onHide();
        }
        private void sendTrackerResumeGame()
        {
            Seed.Tracker.track(EEventTracker.RESUME_GAME);
        }
        private void onShowPauseMenu()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenPauseMenu);
            show();
            sendTrackerPauseGame();
        }
        private void sendTrackerPauseGame()
        {
            Seed.Tracker.track(EEventTracker.PAUSE_GAME);
        }
        private void onClickResumeButton()
        {
            UE.Debug.Log("Resume Game clicked");
            onHidePauseMenu();
        }
        private void onclickSaveGameButton()
        {
            UE.Debug.Log("Save Game clicked");
            showConfirmationSaveGame();
        }
        private void showConfirmationSaveGame()
        {
            string title = LangKey.SAVE_GAME.translate().ToUpper();
            string description = LangKey.CONFIRMATION_SAVE_GAME_MESSAGE.translate();
            string yes = LangKey.YES.translate();
            string no = LangKey.NO.translate();
            // Only the yes choice gets a callback, so saving starts only after confirmation.
            GlobalConfirmationView.getInstance().showConfirmation(title, description, confirmSaveGame, null, yes, no);
        }
        private void confirmSaveGame()
        {
            // The save coroutine runs on this view, with showCompleteSaveGame passed to saveGame
            // as its callback.
            StartCoroutine(DDOLSingleton<SaveGameProcess>.getInstance().saveGame(showCompleteSaveGame));
        }
        private void showCompleteSaveGame()
        {
            string title = LangKey.SAVE_GAME.translate();
            string description = LangKey.GAME_SUCCESSFULLY_SAVED.translate();
            string ok = LangKey.OK.translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, description, ok);
        }
        private void onClickSettingButton()
        {
            UE.Debug.Log("Setting clicked");
            settingView.show();
            sendTrackerClickSettings();
        }
        private void sendTrackerClickSettings()
        {
            Seed.Tracker.track(EMainMenuEventTracker.CLICK_SETTINGS);
        }
        private void onclickMainMenuButton()
        {
            UE.Debug.Log("Main Menu clicked");
            showConfirmationBackToMainMenu();
        }
        private void showConfirmationBackToMainMenu()
        {
            string title = LangKey.MAIN_MENU.translate().ToUpper();
            string description = LangKey.CONFIRMATION_MAIN_MENU_MESSAGE.translate();
            string yes = LangKey.YES.translate();
            string no = LangKey.NO.translate();
            GlobalConfirmationView.getInstance().showConfirmation(title, description, confirmMainMenu, null, yes, no);
        }
        private void confirmMainMenu()
        {
            // The tracker event is sent while Seed still exists. Seed's GameObject is then moved
            // out of the DontDestroyOnLoad scene into the active scene, and its component is
            // destroyed. Unity defers Destroy to the end of the frame, so the scene load that
            // follows still runs through Seed.
            sendTrackerBackToMainMenu();
            Seed.Player.unload();
            Seed.NetworkManager.unload();
            SceneManager.MoveGameObjectToScene(DDOLSingleton<Seed>.getInstance().gameObject, SceneManager.GetActiveScene());
            Destroy(DDOLSingleton<Seed>.getInstance());
            loadSceneMainMenu();
        }
        private void sendTrackerBackToMainMenu()
        {
            Seed.Tracker.track(EEventTracker.BACK_TO_MAIN_MENU);
        }
        private void loadSceneMainMenu()
        {
            Seed.Scene.loadSceneAsync("MainMenuScene");
        }
        public void refreshTranslatedTexts()
        {
            title_txt.SetText(LangKey.PAUSE_MENU.translate());
            // Writes each translated, upper-cased label into the button's child text; the title
            // keeps its translated casing.
            resume_btn.transform.setChildText(LangKey.RESUME.translate().ToUpper());
            savegame_btn.transform.setChildText(LangKey.SAVE_GAME.translate().ToUpper());
            setting_btn.transform.setChildText(LangKey.SETTINGS.translate().ToUpper());
            mainmenu_btn.transform.setChildText(LangKey.MAIN_MENU.translate().ToUpper());
        }
        private void OnDestroy()
        {
            // Clears the pause state in case the view is destroyed while shown, and drops the
            // language and input subscriptions so neither calls into a destroyed view.
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenPauseMenu);
            Seed.Lang.unsubscribe(this);
            InputManager.UI.TogglePauseMenu.started -= onTogglePauseMenu;
        }
        #endregion METHODS
    }
}
