using Aquaponics.InputSystem;

/// <summary>
/// The one shared set of the game's input actions, every map enabled from the start; PlayerStateManager
/// narrows them per player state.
/// </summary>
public static class InputManager
{
    private static readonly HSMInputAction actions = create();

    public static HSMInputAction.PlayerActions Player => actions.Player;

    public static HSMInputAction.UIActions UI => actions.UI;

    public static HSMInputAction.CashierActions Cashier => actions.Cashier;

    public static HSMInputAction.CreditCardActions CreditCard => actions.CreditCard;

    public static HSMInputAction.CameraActions Camera => actions.Camera;

    public static HSMInputAction.ItemActions Item => actions.Item;

    public static HSMInputAction.DebugModeActions DebugMode => actions.DebugMode;

    public static void disableMoveAndLook()
    {
        Player.Move.Disable();
        Player.Look.Disable();
    }

    public static void enableMoveAndLook()
    {
        Player.Move.Enable();
        Player.Look.Enable();
    }

    private static HSMInputAction create()
    {
        HSMInputAction created = new HSMInputAction();
        created.Enable();
        return created;
    }
}
