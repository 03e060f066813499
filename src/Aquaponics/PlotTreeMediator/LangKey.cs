/*
 * English texts for plot popups: the tutorial start, license acceptance, greenhouse and cashier
 * steps, an autosave notice and end-of-content messages; internal, so only this assembly uses
 * them.
 */
namespace Aquaponics.PlotTreeMediator
{
    internal static class LangKey
    {
        /// <summary>
        /// Same text as the OK constant in the growbed LangKey, but a separate constant, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string OK = "OK";
        public const string START_TUTORIAL_TITLE = "Open the Store";
        public const string START_TUTORIAL_MESSAGE = "Open the store.";
        /// <summary>
        /// Title constants here are followed by their message constants, e.g. this license title
        /// and the acceptance message after it.
        /// </summary>
        public const string HYDROPONICS_LICENSE = "Hydroponics License";
        public const string ACCEPT_HYDROPONICS_LICENSE_MESSAGE = "Please accept this Hydroponics License.";
        public const string AQUAPONICS_LICENSE = "Aquaponics License";
        public const string ACCEPT_AQUAPONICS_LICENSE_MESSAGE = "Please accept this Aquaponics License.";
        public const string BUILD_GREENHOUSE = "Build Greenhouse";
        public const string BUILD_GREENHOUSE_MESSAGE = "Now you can build a greenhouse.";
        public const string HIRE_CASHIER = "Hire Cashier";
        public const string HIRE_A_CASHIER_TO_REPLACE_YOU = "Hire a cashier to help you";
        public const string OPEN_GREENHOUSE = "Open Greenhouse";
        public const string OPEN_HYDROPONICS_GREENHOUSE = "Now you can open the Greenhouse";
        public const string GAME_AUTOSAVED = "Game Autosaved";
        public const string COMPLETE_DEMO_VERSION_TITLE = "Demo Version Completed";
        /// <summary>
        /// Holds an {ENTER} token and points the player to the Steam store page.
        /// </summary>
        public const string COMPLETE_DEMO_VERSION_CONTENT = "You have completed all the available chapters in the Demo Version.{ENTER}You can visit the Steam Store page to buy or add this game to your wishlist.";
        public const string BUY_OR_WISHLIST = "Buy or Wishlist";
        public const string COMPLETE_EA_VERSION_TITLE = "Early Access Version Completed";
        /// <summary>
        /// Uses {ENTER} twice, splitting the text into three paragraphs once replaced; it contains
        /// a curly apostrophe in We’d but a straight one in You've.
        /// </summary>
        public const string COMPLETE_EA_VERSION_CONTENT = "Thank you for playing!{ENTER}You've completed all the available chapters in this Early Access version.{ENTER}We’d love to hear your feedback through the Tablet menu, and please keep an eye on the devlog on Steam for future updates.";
    }
}
