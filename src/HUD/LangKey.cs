/*
 * Constants holding the same text the HUD views pass to translate.
 */
namespace HUD
{
    internal class LangKey
    {
        internal const string DAY_NUM = "Day {NUM}";
        internal const string STORE_BALANCE = "Store Balance";
        internal const string PRESS_BUTTON = "Press {BUTTON}";
    }
}
