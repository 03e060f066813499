/*
 * The trigger press on the owning client becomes a command; on the server that command looks up
 * this player's held item through its ISandboxItemInteraction and calls server_attack when the
 * item carries an IWeapon. The input is bound in OnStartLocalPlayer and unbound in OnStopClient.
 */
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using UnityEngine.InputSystem;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// On the player: the trigger input of the local player attacks with the held item, when it
    /// is a weapon.
    /// </summary>
    public abstract class WeaponInteractionLogic : QuantumNetworkBehaviour
    {
        private InputAction triggerInputAction;

        protected abstract InputAction getTriggerInputAction();

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();
            // A subclass that returns null leaves this player with no attack input.
            triggerInputAction = getTriggerInputAction();
            if (triggerInputAction != null)
            {
                triggerInputAction.performed += onTrigger;
                triggerInputAction.Enable();
            }
        }

        public override void OnStopClient()
        {
            base.OnStopClient();
            if (triggerInputAction != null)
            {
                triggerInputAction.performed -= onTrigger;
                // Cleared so a second stop does not unsubscribe again.
                triggerInputAction = null;
            }
        }

        private void onTrigger(InputAction.CallbackContext _context)
        {
            if (isLocalPlayer)
            {
                cmdAttack();
            }
        }

        [Command]
        private void cmdAttack()
        {
            // This runs on the server's copy of the player, so the held item comes from server
            // state; a missing interaction component or an empty hand ends the attack here.
            NetworkIdentity _heldItem = GetComponent<ISandboxItemInteraction>()?.getHeldItemIdentity();
            if (_heldItem == null)
            {
                return;
            }

            _heldItem.GetComponent<IWeapon>()?.server_attack();
        }
    }
}
