using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quantum.Seed.Modules.Scene
{
    public class SceneModule : MonoObject
    {
        /// <summary>
        /// The scene is built on a later frame of the loop.
        /// </summary>
        public AsyncOperation loadSceneAsync(string _sceneName)
        {
            return SceneManager.LoadSceneAsync(_sceneName);
        }
    }
}
