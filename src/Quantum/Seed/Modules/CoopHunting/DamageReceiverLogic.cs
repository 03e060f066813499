using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// What a DamageDealerTrigger can hurt.
    /// </summary>
    public abstract class DamageReceiverLogic : QuantumNetworkBehaviour
    {
        public abstract void server_receiveDamage(float _damage);
    }
}
