using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quantum.Seed.Modules.LoadingScreen
{
    /// <summary>
    /// The first scene's screen: it loads the next scene as soon as it starts.
    /// </summary>
    public class LoadingScreenLogic : MonoObject
    {
        [SerializeField] protected string nextSceneName = "SplashScreenScene";

        protected override void onStart()
        {
            base.onStart();
            SceneManager.LoadSceneAsync(nextSceneName);
        }
    }
}
