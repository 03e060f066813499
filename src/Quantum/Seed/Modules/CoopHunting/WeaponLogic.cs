using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A weapon that is also a sandbox item: its owner is the player who picked it up.
    /// </summary>
    public abstract class WeaponLogic : QuantumNetworkBehaviour, IWeapon
    {
        public NetworkIdentity getOwner()
        {
            return GetComponent<ISandboxItem>()?.getOwner();
        }

        public abstract void server_attack();
    }
}
