/*
 * Internal template with a {BUTTON} token, the same text as
 * FocusItemInteraction.LangKey.PRESS_BUTTON.
 */
namespace Aquaponics.InteractableSystem
{
    internal static class LangKey
    {
        public const string PRESS_BUTTON = "Press {BUTTON}";
    }
}
