/*
 * Persistent singleton whose coroutine saves the game to the default slot, logs progress, sends a
 * save event to the tracker and then runs an optional callback.
 */
using Quantum.Core.Common;
using Quantum.Seed.Facades;
using System.Collections;
using UnityEngine;

using Seed = Quantum.Seed.Facades.Seed;
using Aquaponics.Npc;
using Aquaponics.Player;

namespace Aquaponics.SaveLoad
{
    public class SaveGameProcess : DDOLSingleton<SaveGameProcess>
    {
        public IEnumerator saveGame(System.Action _onCompleteSaveGame = null)
        {
            Debug.Log("Save Progress");

            // NPC positions and rotations are copied into their transients first so the save holds
            // where the NPCs stand now. Without an NPC manager in the scene, this step is skipped.
            hfsUpdateTransientPositionRotationNpc();

            // The save is written at the end of the frame, after that update.
            yield return new WaitForEndOfFrame();

            Seed.SaveLoad.save(SaveLoadKey.DEFAULT_SLOT_NAME);

            Debug.Log("Save Completed");
            
            sendTrackerSaveGame();

            _onCompleteSaveGame?.Invoke();
        }

        private void sendTrackerSaveGame()
        {
            Seed.Tracker.track(EEventTracker.SAVE_GAME);
        }

        private void hfsUpdateTransientPositionRotationNpc()
        {
            var onlineNpcManager = GameObject.FindObjectOfType<OnlineNpcManager>();
            if (onlineNpcManager != null)
            {
                onlineNpcManager.server_UpdatePositionRotationTransient();
                Debug.Log("Npc Transient Position and Rotation updated");
            }
        }
    }
}
