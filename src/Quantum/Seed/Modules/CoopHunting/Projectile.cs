using System.Collections;
using Mirror;
using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A networked projectile; its DamageDealerTrigger hurts what it meets. The server destroys it
    /// after lifeTime seconds.
    /// </summary>
    public class Projectile : QuantumNetworkBehaviour
    {
        [SerializeField]
        protected float lifeTime = 5f;

        public override void OnStartServer()
        {
            base.OnStartServer();
            StartCoroutine(expire());
        }

        /// <summary>
        /// Sets off from the weapon's spawn point, facing along it.
        /// </summary>
        public virtual void fire(IProjectileWeapon _weapon)
        {
            Transform _spawnPoint = _weapon.getProjectileSpawnPoint();
            transform.position = _spawnPoint.position;
            transform.rotation = _spawnPoint.rotation;
        }

        private IEnumerator expire()
        {
            yield return new WaitForSeconds(lifeTime);
            NetworkServer.Destroy(gameObject);
        }
    }
}
