/*
 * Builds the game's input maps in code rather than from an asset. The constructor creates seven
 * wrappers, and each one owns an InputActionMap named after it and adds its actions to that map by
 * name. Enable and Disable on the whole object walk the same seven wrappers through maps(). Each
 * action is reached as a get-only property, such as Player.Interact. Maps start disabled, so
 * nothing fires until Enable is called, either on the whole object or on one wrapper.
 */
using UnityEngine.InputSystem;

namespace Aquaponics.InputSystem
{
    /// <summary>
    /// The game's input actions, in the shape Unity generates from an .inputactions asset: one class per
    /// map with its actions and Enable/Disable. No bindings: the host presses actions by map and name.
    /// The static InputManager holds the shared instance; InteractableGrowbedManager makes its own.
    /// </summary>
    public class HSMInputAction
    {
        /// <summary>
        /// The wrappers are created in a fixed order, and every action exists once the constructor
        /// returns, so callers can subscribe to actions before any map is enabled.
        /// </summary>
        public HSMInputAction()
        {
            Player = new PlayerActions();
            UI = new UIActions();
            Cashier = new CashierActions();
            CreditCard = new CreditCardActions();
            Camera = new CameraActions();
            Item = new ItemActions();
            DebugMode = new DebugModeActions();
        }

        /// <summary>
        /// Each wrapper property is set once in the constructor and never replaced, so references
        /// to it and to its actions stay valid for this object's life.
        /// </summary>
        public PlayerActions Player { get; }

        public UIActions UI { get; }

        public CashierActions Cashier { get; }

        public CreditCardActions CreditCard { get; }

        public CameraActions Camera { get; }

        public ItemActions Item { get; }

        public DebugModeActions DebugMode { get; }

        public void Enable()
        {
            // Enables every map in maps(); a map left out of that array is never switched on here.
            foreach (Actions map in maps())
            {
                map.Enable();
            }
        }

        public void Disable()
        {
            // Disables the same seven maps that Enable switches on; wrappers can still be enabled
            // or disabled one by one through their own methods.
            foreach (Actions map in maps())
            {
                map.Disable();
            }
        }

        /// <summary>
        /// A new array on each call, in constructor order. A map added to the constructor must also
        /// be listed here, or Enable and Disable will skip it.
        /// </summary>
        private Actions[] maps()
        {
            return new Actions[] { Player, UI, Cashier, CreditCard, Camera, Item, DebugMode };
        }

        public abstract class Actions
        {
            /// <summary>
            /// Subclasses add their actions to this map in their constructors, so all of a
            /// wrapper's actions live in one map and are enabled together.
            /// </summary>
            protected readonly InputActionMap map;

            protected Actions(string name)
            {
                map = new InputActionMap(name);
            }

            /// <summary>
            /// Reports whether the wrapped map is on; this follows this wrapper's Enable and
            /// Disable as well as the whole object's.
            /// </summary>
            public bool enabled => map.enabled;

            /// <summary>
            /// Enabling a map enables all its actions at once; one action cannot be switched
            /// separately through this wrapper.
            /// </summary>
            public void Enable()
            {
                map.Enable();
            }

            public void Disable()
            {
                map.Disable();
            }
        }

        public sealed class PlayerActions : Actions
        {
            public PlayerActions() : base("Player")
            {
                Move = map.AddAction("Move");
                Look = map.AddAction("Look");
                Jump = map.AddAction("Jump");
                Sprint = map.AddAction("Sprint");
                // Interact and both alternates carry Press and Hold interactions, so a callback
                // can tell a tap from a held press through the context's interaction.
                Interact = map.AddAction("Interact", interactions: "Press,Hold");
                InteractAlt = map.AddAction("InteractAlt", interactions: "Press,Hold");
                InteractAlt2 = map.AddAction("InteractAlt2", interactions: "Press,Hold");
                // The only action here with a binding: it reads the mouse pointer's screen
                // position, which the player's SandboxItemInteraction uses to place drops.
                RaycastDropPosition = map.AddAction("RaycastDropPosition", binding: "<Mouse>/position");
                ReleaseCarryingObject = map.AddAction("ReleaseCarryingObject");
            }

            public InputAction Move { get; }

            public InputAction Look { get; }

            public InputAction Jump { get; }

            public InputAction Sprint { get; }

            public InputAction Interact { get; }

            public InputAction InteractAlt { get; }

            public InputAction InteractAlt2 { get; }

            public InputAction RaycastDropPosition { get; }

            public InputAction ReleaseCarryingObject { get; }
        }

        public sealed class UIActions : Actions
        {
            public UIActions() : base("UI")
            {
                // ToggleTablet and ExitTablet are kept as two actions, so one control can open and
                // close the tablet and another can only close it.
                ToggleTablet = map.AddAction("ToggleTablet");
                ExitTablet = map.AddAction("ExitTablet");
                TogglePauseMenu = map.AddAction("TogglePauseMenu");
                CloseSettings = map.AddAction("CloseSettings");
                Confirm = map.AddAction("Confirm");
                Cancel = map.AddAction("Cancel");
            }

            public InputAction ToggleTablet { get; }

            public InputAction ExitTablet { get; }

            public InputAction TogglePauseMenu { get; }

            public InputAction CloseSettings { get; }

            public InputAction Confirm { get; }

            public InputAction Cancel { get; }
        }

        public sealed class CashierActions : Actions
        {
            public CashierActions() : base("Cashier")
            {
                // Submit and reset for the cashier's change money, plus leaving the cashier, are
                // grouped in their own map and can be enabled apart from Player.
                SubmitChangeMoney = map.AddAction("SubmitChangeMoney");
                ResetChangeMoney = map.AddAction("ResetChangeMoney");
                ExitCashier = map.AddAction("ExitCashier");
            }

            public InputAction SubmitChangeMoney { get; }

            public InputAction ResetChangeMoney { get; }

            public InputAction ExitCashier { get; }
        }

        public sealed class CreditCardActions : Actions
        {
            public CreditCardActions() : base("CreditCard")
            {
                // The card payment's submit and exit actions have their own map, separate from the
                // cashier's.
                SubmitCreditCard = map.AddAction("SubmitCreditCard");
                ExitCreditCard = map.AddAction("ExitCreditCard");
            }

            public InputAction SubmitCreditCard { get; }

            public InputAction ExitCreditCard { get; }
        }

        public sealed class CameraActions : Actions
        {
            public CameraActions() : base("Camera")
            {
                // Switching to the fly camera or the CCTV cameras; the gameplay scene builds a
                // FlyCameraToggle and a CCTVManager with two cameras.
                ToggleFlyCamera = map.AddAction("ToggleFlyCamera");
                ToggleCCTVCamera = map.AddAction("ToggleCCTVCamera");
            }

            public InputAction ToggleFlyCamera { get; }

            public InputAction ToggleCCTVCamera { get; }
        }

        public sealed class ItemActions : Actions
        {
            public ItemActions() : base("Item")
            {
                // This map has its own Interact, separate from the Player map's Interact with
                // Press and Hold, so each can be enabled on its own.
                Interact = map.AddAction("Interact");
                PickupItem = map.AddAction("PickupItem");
            }

            public InputAction Interact { get; }

            public InputAction PickupItem { get; }
        }

        public sealed class DebugModeActions : Actions
        {
            public DebugModeActions() : base("DebugMode")
            {
                // The debug shortcuts sit in one map, so enabling or disabling DebugMode switches
                // all seven of them together.
                SkipNextDay = map.AddAction("SkipNextDay");
                ShowPlotTreeTester = map.AddAction("ShowPlotTreeTester");
                ToggleNPCDebugUI = map.AddAction("ToggleNPCDebugUI");
                AddMoney = map.AddAction("AddMoney");
                AutoNextStepConstruction = map.AddAction("AutoNextStepConstruction");
                CompleteObjective = map.AddAction("CompleteObjective");
                ShowDailyReport = map.AddAction("ShowDailyReport");
            }

            public InputAction SkipNextDay { get; }

            public InputAction ShowPlotTreeTester { get; }

            public InputAction ToggleNPCDebugUI { get; }

            public InputAction AddMoney { get; }

            public InputAction AutoNextStepConstruction { get; }

            public InputAction CompleteObjective { get; }

            public InputAction ShowDailyReport { get; }
        }
    }
}
