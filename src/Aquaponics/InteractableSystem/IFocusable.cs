/*
 * Focus gain with a float distance, focus loss, and the text to show while focused.
 */
namespace Aquaponics.InteractableSystem
{
    public interface IFocusable
    {
        void onFocus(float _distance);

        void onLostFocus();

        string getFocusedMessage();
    }
}
