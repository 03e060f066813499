/*
 * Once the object starts, a coroutine waits duration seconds and then loads nextSceneName
 * asynchronously, replacing the current scene.
 */
using System.Collections;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quantum.Seed.Modules.SplashScreen
{
    /// <summary>
    /// Shows the splash for a while, then loads the next scene.
    /// </summary>
    public class SplashScreenLogic : MonoObject
    {
        [SerializeField] protected float duration = 3f;
        [SerializeField] protected string nextSceneName = "MainMenuScene";

        protected override void onStart()
        {
            base.onStart();
            StartCoroutine(loadNextScene());
        }

        private IEnumerator loadNextScene()
        {
            // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the wait never ends
            // and the next scene never loads.
            yield return new WaitForSeconds(duration);
            SceneManager.LoadSceneAsync(nextSceneName);
        }
    }
}
