/*
 * Scene names kept as constants; each must match the built scene's name for loading by name to
 * find it.
 */
namespace Aquaponics.Scene
{
    public static class SceneName
    {
        public const string INIT_LOADING = "InitLoadingScene";
        public const string SPLASH_SCREEN = "SplashScreenScene";
        public const string MAIN_MENU = "MainMenuScene";
        public const string GAMEPLAY = "GameplayScene";
        public const string LOAD_DATA = "LoadDataScene";

    }
}
