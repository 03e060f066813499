namespace Quantum.Seed.Modules.MainMenu
{
    public enum EMainMenuEventTracker
    {
        /// <summary>
        /// The settings were opened.
        /// </summary>
        CLICK_SETTINGS
    }
}
