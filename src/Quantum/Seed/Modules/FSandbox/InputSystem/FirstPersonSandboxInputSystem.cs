using UnityEngine.InputSystem;

namespace Quantum.Seed.Modules.FSandbox.InputSystem
{
    /// <summary>
    /// The first-person sandbox's input actions, in the shape Unity generates from an .inputactions asset.
    /// No bindings except the pointer position: the host presses actions by map and name.
    /// </summary>
    public class FirstPersonSandboxInputSystem
    {
        public MouseActions Mouse { get; } = new MouseActions();

        public ItemActions Item { get; } = new ItemActions();

        public sealed class MouseActions
        {
            private readonly InputActionMap map = new InputActionMap("Mouse");

            public MouseActions()
            {
                MousePosition = map.AddAction("MousePosition", binding: "<Mouse>/position");
            }

            public InputAction MousePosition { get; }
        }

        public sealed class ItemActions
        {
            private readonly InputActionMap map = new InputActionMap("Item");

            public ItemActions()
            {
                EnterEditMode = map.AddAction("EnterEditMode");
            }

            public InputAction EnterEditMode { get; }
        }
    }
}
