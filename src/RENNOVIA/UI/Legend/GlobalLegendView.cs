/*
 * A LegendView that persists across scene loads as a single instance. The first to Awake registers
 * itself and is kept with DontDestroyOnLoad, and any later one destroys its GameObject.
 * getInstance falls back to a scene search when nothing is registered.
 */
using UnityEngine;

namespace RENNOVIA.UI.Legend {

    public class GlobalLegendView : LegendView {

        static GlobalLegendView __instance;

        public static GlobalLegendView getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<GlobalLegendView>();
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
    }

}
