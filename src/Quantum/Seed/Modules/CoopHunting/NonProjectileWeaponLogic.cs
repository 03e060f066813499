using System.Collections;
using Mirror;
using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A melee weapon: its DamageDealerTriggers (in its children) are armed for attackDuration on
    /// each attack and hurt what they touch meanwhile.
    /// </summary>
    public class NonProjectileWeaponLogic : WeaponLogic
    {
        [SerializeField]
        protected float attackDuration = 0.3f;

        private DamageDealerTrigger[] damageDealers;
        private Coroutine attack;

        /// <summary>
        /// The triggers stay disarmed until an attack.
        /// </summary>
        protected override void onStart()
        {
            base.onStart();
            damageDealers = GetComponentsInChildren<DamageDealerTrigger>(true);
            setDamageDealersEnabled(false);
        }

        [Server]
        public override void server_attack()
        {
            if (damageDealers == null)
            {
                damageDealers = GetComponentsInChildren<DamageDealerTrigger>(true);
            }

            if (attack != null)
            {
                StopCoroutine(attack);
            }

            attack = StartCoroutine(strike());
        }

        private IEnumerator strike()
        {
            setDamageDealersEnabled(true);
            yield return new WaitForSeconds(attackDuration);
            setDamageDealersEnabled(false);
            attack = null;
        }

        private void setDamageDealersEnabled(bool _enabled)
        {
            foreach (DamageDealerTrigger _damageDealer in damageDealers)
            {
                _damageDealer.enabled = _enabled;
            }
        }
    }
}
