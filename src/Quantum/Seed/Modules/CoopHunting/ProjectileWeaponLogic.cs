using Mirror;
using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A weapon that spawns its projectile at the spawn point and fires it.
    /// </summary>
    public class ProjectileWeaponLogic : WeaponLogic, IProjectileWeapon
    {
        [SerializeField]
        protected Projectile projectilePrefab;

        /// <summary>
        /// Where projectiles start; the weapon itself when unset.
        /// </summary>
        [SerializeField]
        protected Transform projectileSpawnPoint;

        public Transform getProjectileSpawnPoint()
        {
            return projectileSpawnPoint != null ? projectileSpawnPoint : transform;
        }

        [Server]
        public override void server_attack()
        {
            if (projectilePrefab == null)
            {
                return;
            }

            Transform _spawnPoint = getProjectileSpawnPoint();
            Projectile _projectile = Instantiate(projectilePrefab, _spawnPoint.position, _spawnPoint.rotation);
            NetworkServer.Spawn(_projectile.gameObject);
            _projectile.fire(this);
        }
    }
}
