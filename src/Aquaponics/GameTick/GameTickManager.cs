/*
 * A persistent singleton that raises OnTickUpdate once per frame, but only after activate has been
 * called and while the game is not paused. pauseGame sets the flag and reports the state through
 * OnGamePaused on every call. resumeGame only clears the flag and raises no event.
 */
using Quantum.Core.Common;
using UnityEngine;

namespace Aquaponics.GameTick
{
    public class GameTickManager : DDOLSingleton<GameTickManager>
    {
        public event System.Action<bool> OnGamePaused;

        private bool paused;
        private bool activated;
        private float tickCounter;
        /// <summary>
        /// The empty default handler lets Update invoke the event without a null check.
        /// </summary>
        public event System.Action OnTickUpdate = () => { };

        public void activate(bool _resetTick)
        {
            activated = true;

            if (_resetTick)
                tickCounter = 0f;
        }
        
        private void Update()
        {
            if (!activated)
                return;
            
            if (isPaused())
                return;

            OnTickUpdate.Invoke();
        }

        private bool isPaused()
        {
            return paused;
        }

        public void pauseGame()
        {
            if (!paused)
                paused = true;

            // Raised even when the game was already paused, so listeners receive true again.
            triggerUpdateGamePause();
        }

        private void triggerUpdateGamePause()
        {
            OnGamePaused?.Invoke(paused);
        }

        public void resumeGame()
        {
            if (paused)
                paused = false;
        }
    }
}
