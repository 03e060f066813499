// One builder per scene name that the game loads: each creates that scene's objects with the project's
// components and sets their fields, as the scene file would. Art is blank; only what the jobs use.
using Aquaponics.Loading;
using Aquaponics.SplashScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.SceneKit;

namespace Host
{
    public static class Scenes
    {
        public const string FIRST = "InitLoadingScene";

        public static void register()
        {
            SceneManager.RegisterScene("InitLoadingScene", initLoading);
            SceneManager.RegisterScene("SplashScreenScene", splashScreen);
        }

        private static void initLoading()
        {
            GameObject root = Make("Loading");
            Add<LoadingProcess>(root);
            Add<LoadingScreenView>(root);
            Activate(root);
        }

        private static void splashScreen()
        {
            GameObject root = Make("Splash");
            Add<IntroSplashScreen>(root, ("duration", 1f));
            Activate(root);
        }
    }
}
