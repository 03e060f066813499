/*
 * Melee weapon that, when started on a client, attaches itself to its owner's first-person camera,
 * positioned the same way as Gun.
 */
using Quantum.Seed.Modules.CoopHunting;
using Quantum.Seed.Modules.Player;
using UnityEngine;

namespace Sandbox.DataRelation.CoopKilling
{
    public class Spear : NonProjectileWeaponLogic, IWeaponLocationAdjuster
    {
        protected void onTriggered(DamageDealerTrigger _trigger, DamageReceiverLogic _damageReceiver)
        {
            // Only logs the damage receiver that was hit.
            Debug.Log("TRIGGERED: " + _damageReceiver);
        }
        
        public override void OnStartClient()
        {
            base.OnStartClient();
            
            adjustPosition();
        }
        
        public void adjustPosition()
        {
            var _owner = getOwner();
            if (_owner == null)
                return;

            var _cameraTransform = _owner.GetComponent<OnlineThirdPersonControllerLogic>()
                .getFirstPersonCameraTransform();
            
            // These world values become the local offset under the camera when the spear has no
            // parent beforehand.
            transform.position = new Vector3(0.2f, -0.2f, 0.2f);
            transform.rotation = Quaternion.identity;
            transform.SetParent(_cameraTransform, false);
        }
    }
}
