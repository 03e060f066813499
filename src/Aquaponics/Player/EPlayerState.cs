/*
 * Modes the player can be in, one at a time; None is value 0 and so the default.
 */
namespace Aquaponics.Player
{
    public enum EPlayerState
    {
        None,
        CashierMode,
        OpenTablet,
        OpenGlobalConfirmation,
        OpenPauseMenu,
        HoldToInteract,
        TransferBoxCommodity,
        OpenSettings,
        CreditCardMode,
    }
}
