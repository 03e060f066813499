// Stand-in for UnityEngine.SceneManagement (the Unity engine is not available here): loading a scene unloads
// what is not DontDestroyOnLoad and builds the named scene through a builder that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static string activeSceneName = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host registers one builder per scene name: it creates that scene's objects.</summary>
        public static void RegisterScene(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // The old scene is torn down and the new one built at once, within this call, unlike
            // Unity, which finishes a LoadScene on the next frame.
            EngineLoop.DestroySceneObjects();
            activeSceneName = sceneName;
            builder();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineLoop.OnFrameUpdate += load;
            return operation;

            void load()
            {
                if (!operation.allowSceneActivation)
                {
                    return;
                }
                EngineLoop.OnFrameUpdate -= load;
                LoadScene(sceneName);
                operation.complete();
            }
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.dontDestroyOnLoad = scene.name == "DontDestroyOnLoad";
            go.sceneName = scene.name;
        }
    }
}
