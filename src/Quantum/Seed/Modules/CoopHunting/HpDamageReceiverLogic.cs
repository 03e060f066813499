using Mirror;
using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A damage receiver with hit points, a SyncVar that damage lowers down to 0.
    /// </summary>
    public class HpDamageReceiverLogic : DamageReceiverLogic
    {
        [SyncVar(hook = nameof(onHpChanged))]
        protected float hp = 100f;

        [Server]
        public override void server_receiveDamage(float _damage)
        {
            hp = Mathf.Max(0f, hp - _damage);
        }

        protected virtual void onHpChanged(float _oldValue, float _newValue)
        {
        }
    }
}
