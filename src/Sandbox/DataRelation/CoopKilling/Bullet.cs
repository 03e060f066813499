/*
 * A projectile that fires by applying one force to its own Rigidbody along the weapon spawn
 * point's forward direction; its trigger handler only logs.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Modules.CoopHunting;
using UnityEngine;

namespace Sandbox.DataRelation.CoopKilling
{
    public class Bullet : Projectile
    {
        [SerializeField] private int bulletSpeed = 20;
        
        protected void onTriggered(DamageDealerTrigger _trigger, DamageReceiverLogic _damageReceiver)
        {
            Debug.Log("Triggered");
        }

        public override void fire(IProjectileWeapon _weapon)
        {
            // Transform.forward has unit length, so the force's magnitude equals bulletSpeed,
            // which is 20 by default.
            GetComponent<Rigidbody>().AddForce(_weapon.getProjectileSpawnPoint().forward * bulletSpeed);
        }
    }
}
