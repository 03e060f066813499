/*
 * Keeps one ScreenshotManagerDDOL alive across scene loads. The first instance to Awake registers
 * itself and is marked DontDestroyOnLoad, while any later copy destroys its own GameObject.
 */
using UnityEngine;

namespace RENNOVIA.Screenshot 
{
    public class ScreenshotManagerDDOL : MonoBehaviour
    {
        private static ScreenshotManagerDDOL __instance;
        public static ScreenshotManagerDDOL getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<ScreenshotManagerDDOL>();
            }

            return __instance;
        }

        void initSingleton()
        {
            if (__instance == null)
            {
                __instance = this;
                DontDestroyOnLoad(__instance.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void removeSingleton()
        {
            __instance = null;
        }

        private void Awake()
        {
            initSingleton();
        }

        /// <summary>
        /// Clears the static reference only when the registered instance is destroyed, so
        /// destroying a duplicate leaves the live one in place.
        /// </summary>
        private void OnDestroy()
        {
            if (__instance == this)
            {
                removeSingleton();
            }
        }
    }
}
