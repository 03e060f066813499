/*
 * Projectile weapon that keeps a synced transient record. When it starts on a client, it attaches
 * itself to its owner's first-person camera.
 */
#region

using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.CoopHunting;
using Quantum.Seed.Modules.Player;
using UnityEngine;

#endregion

namespace Sandbox.DataRelation.CoopKilling
{
    public class Gun : ProjectileWeaponLogic, IWeaponLocationAdjuster
    {
        [SyncVar]
        private ITransient data;

        protected override void Awake()
        {
            base.Awake();

            // Every instance starts with a freshly made WeaponTransient, which setData replaces.
            data = Transient<Data.WeaponTransient>.make(null, false);
        }

        public void setData(ITransient _data)
        {
            data = _data;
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
            
            // When the gun has no parent yet, these world values become its local offset and
            // rotation under the camera, because SetParent is called with worldPositionStays
            // false.
            transform.position = new Vector3(0.2f, -0.2f, 0.2f);
            transform.rotation = Quaternion.identity;
            transform.SetParent(_cameraTransform, false);
        }
    }
}
