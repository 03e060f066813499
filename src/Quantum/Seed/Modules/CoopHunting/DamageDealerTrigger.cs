using System;
using System.Collections.Generic;
using Mirror;
using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// While enabled, on the server, deals its damage once to each DamageReceiverLogic whose
    /// collider comes to overlap this object's collider (a trigger enter, checked each frame).
    /// </summary>
    public class DamageDealerTrigger : MonoObject
    {
        [SerializeField]
        protected float damage = 10f;

        public event Action<DamageDealerTrigger, DamageReceiverLogic> OnTriggered;

        private Collider triggerCollider;
        private HashSet<DamageReceiverLogic> touching = new HashSet<DamageReceiverLogic>();

        private void OnEnable()
        {
            // A receiver already inside when the trigger is armed counts as entering.
            touching.Clear();
        }

        private void Update()
        {
            if (triggerCollider == null)
            {
                triggerCollider = GetComponent<Collider>();
            }

            if (!NetworkServer.active || triggerCollider == null || !triggerCollider.enabled)
            {
                return;
            }

            Bounds _bounds = triggerCollider.bounds;
            HashSet<DamageReceiverLogic> _current = new HashSet<DamageReceiverLogic>();
            foreach (Collider _collider in Physics.OverlapBox(_bounds.center, _bounds.extents, Quaternion.identity))
            {
                DamageReceiverLogic _receiver = _collider.GetComponentInParent<DamageReceiverLogic>();
                if (_receiver == null || !_current.Add(_receiver) || touching.Contains(_receiver))
                {
                    continue;
                }

                _receiver.server_receiveDamage(damage);
                OnTriggered?.Invoke(this, _receiver);
            }

            touching = _current;
        }
    }
}
