#region

using Quantum.Seed.Modules.CoopHunting;
using UnityEngine.InputSystem;

#endregion

namespace Sandbox.DataRelation.CoopKilling
{
    /// <summary>
    ///     Player's on-hand weapon interaction logic.
    ///     For example, keep track of the current ammo count, play fire sound effect, when pressing the trigger button,
    ///     etc.
    /// </summary>
    public class WeaponInteraction : WeaponInteractionLogic
    {
        /// <summary>
        /// Bound in the inspector; the base class reads it through getTriggerInputAction.
        /// </summary>
        [UnityEngine.SerializeField]
        private InputAction triggerAction;

        protected override InputAction getTriggerInputAction()
        {
            return triggerAction;
        }
    }
}
