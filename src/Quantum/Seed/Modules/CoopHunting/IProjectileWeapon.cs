using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A weapon that fires projectiles from a spawn point, along its forward.
    /// </summary>
    public interface IProjectileWeapon : IWeapon
    {
        Transform getProjectileSpawnPoint();
    }
}
