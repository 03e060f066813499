/*
 * Interaction strategy for weapon sandbox items, split into server steps and steps run on each
 * peer. Picking up gives the player's client authority over the item, turns colliders off for
 * projectile weapons, and lets the item's IWeaponLocationAdjuster attach it to the owner's camera.
 * Dropping removes that authority and moves the item to a ground point ahead of it. It then turns
 * colliders back on for projectile weapons and detaches the item from its parent.
 */
#region

using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.CoopHunting;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.FSandbox.Strategies;
using UnityEngine;

#endregion

namespace Sandbox.DataRelation.CoopKilling
{
    public class PickupWeaponStrategy : QuantumNetworkBehaviour, ISandboxItemInteractionStrategy
    {
        [SerializeField]
        protected float dropHeight = 1;

        public void server_pickUp(ISandboxItem _sandboxItem, NetworkIdentity _player)
        {
            // Authority goes to the picking player's connection.
            var _assignedClient = _player.connectionToClient;
            _sandboxItem.getNetIdentity().AssignClientAuthority(_assignedClient);
        }

        public void rtcPickUp(ISandboxItem _sandboxItem, NetworkIdentity _player)
        {
            var _weapon = _sandboxItem.getGameObject().GetComponent<IWeapon>();
            if (_weapon is IProjectileWeapon)
            {
                setColliderEnabled(_sandboxItem, false);
            }

            adjustPickUpPosition(_sandboxItem);
        }

        public void server_drop(ISandboxItem _sandboxItem, Vector3 _position)
        {
            var _item = _sandboxItem.getNetIdentity();
            _item.RemoveClientAuthority();
            var _transform = _sandboxItem.getTransform();
            _transform.position = getNearestGroundPosition(_sandboxItem);
        }

        public void rtcDrop(ISandboxItem _sandboxItem, Vector3 _position)
        {
            var _weapon = _sandboxItem.getGameObject().GetComponent<IWeapon>();
            if (_weapon is IProjectileWeapon)
            {
                setColliderEnabled(_sandboxItem, true);
            }

            adjustDropPosition(_sandboxItem);
        }

        private void adjustPickUpPosition(ISandboxItem _sandboxItem)
        {
            var _gameObject = _sandboxItem.getGameObject();
            var weaponPositionAdjuster = _gameObject.GetComponent<IWeaponLocationAdjuster>();
            // The item must carry a component implementing IWeaponLocationAdjuster, as Gun and
            // Spear do.
            weaponPositionAdjuster.adjustPosition();
        }

        private void setColliderEnabled(ISandboxItem _sandboxItem, bool _value)
        {
            var _colliders = GetComponentsInChildren<Collider>();
            foreach (var collider in _colliders)
            {
                collider.enabled = _value;
            }
        }

        private Vector3 getNearestGroundPosition(ISandboxItem _gameObject)
        {
            var _transformWorld = _gameObject.getTransform();
            // Example: an item at (0, 5, 0) facing +Z casts down from (0, 5, 2). A hit at y = 0
            // with dropHeight 1 gives (0, 1, 2).
            var _startPos = _transformWorld.position + _transformWorld.forward * 2.0f;
            if (Physics.Raycast(_startPos, Vector3.down, out var _hitInfo))
            {
                return _hitInfo.point + Vector3.up * dropHeight;
            }

            // With nothing hit below, the item goes to the point two units ahead of it.
            return _startPos;
        }

        private void adjustDropPosition(ISandboxItem _sandboxItem)
        {
            // SetParent(null) keeps the world position, so the item stays where it was placed.
            _sandboxItem.getTransform().SetParent(null);
        }
    }
}
