using UnityEngine.InputSystem;

namespace Aquaponics.Sandbox.InputSystem
{
    /// <summary>
    /// The sandbox's item input actions, in the shape Unity generates from an .inputactions asset. No
    /// bindings: the host presses actions by map and name.
    /// </summary>
    public class ItemInputSystem
    {
        public ItemActions Item { get; } = new ItemActions();

        public sealed class ItemActions
        {
            private readonly InputActionMap map = new InputActionMap("Item");

            public ItemActions()
            {
                DeployRandomItem = map.AddAction("DeployRandomItem");
                UpdateRandomItem = map.AddAction("UpdateRandomItem");
                RemoveRandomItem = map.AddAction("RemoveRandomItem");
            }

            public InputAction DeployRandomItem { get; }

            public InputAction UpdateRandomItem { get; }

            public InputAction RemoveRandomItem { get; }

            public void Enable()
            {
                map.Enable();
            }
        }
    }
}
