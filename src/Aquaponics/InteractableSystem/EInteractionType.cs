/*
 * Input kinds for clicks and holds; None is 0, followed by Main, Alt and Alt2.
 */
namespace Aquaponics.InteractableSystem
{
    public enum EInteractionType
    {
        None,
        Main,
        Alt,
        Alt2
    }
}
