namespace Aquaponics.InputSystem
{
    /// <summary>
    /// Told when the cursor is shown (true) or hidden and locked (false).
    /// </summary>
    public interface IListenerCursorSwitched
    {
        void onCursorSwitched(bool _isShow);
    }
}
