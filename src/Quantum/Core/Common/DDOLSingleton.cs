using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Core.Common
{
    /// <summary>
    /// A component that lives across scenes: getInstance finds the one in the scene or creates it,
    /// and marks it DontDestroyOnLoad. Once destroyed, the next call makes a fresh one.
    /// </summary>
    public class DDOLSingleton<T> : MonoObject where T : DDOLSingleton<T>
    {
        private static T instance;

        public static T getInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
