/*
 * Hooks each of a main menu's four buttons to its own overridable handler once, as the object
 * awakes. Only the settings handler does anything here: it sends one tracking event. The new game,
 * load game and quit handlers are empty, for a game's subclass to fill.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Quantum.Seed.Modules.MainMenu
{
    /// <summary>
    /// A main menu's four buttons, each calling its handler; opening the settings is tracked.
    /// </summary>
    public class MainMenuLogic : MonoObject
    {
        [SerializeField] protected Button newGameButton;
        [SerializeField] protected Button loadGameButton;
        [SerializeField] protected Button settingsButton;
        [SerializeField] protected Button quitGameButton;

        protected override void onAwake()
        {
            base.onAwake();
            newGameButton.OnClick(onClickNewGame);
            loadGameButton.OnClick(onClickLoadGame);
            settingsButton.OnClick(onClickSettings);
            quitGameButton.OnClick(onClickQuitGame);
        }

        protected virtual void onClickNewGame()
        {
        }

        protected virtual void onClickLoadGame()
        {
        }

        /// <summary>
        /// A subclass that overrides this should call base, or opening the settings stops being
        /// tracked.
        /// </summary>
        protected virtual void onClickSettings()
        {
            Facades.Seed.Tracker.track(EMainMenuEventTracker.CLICK_SETTINGS);
        }

        protected virtual void onClickQuitGame()
        {
        }
    }
}
