/*
 * Builds a lookup of the attachment points among the character's children and tracks the one
 * equipment object currently held. The lookup is filled once in onAwake, so points added to the
 * hierarchy later are not found. Deploying destroys whatever is held, instantiates a prefab and
 * parents it to the chosen point. Detaching instead unparents the held object and forgets it,
 * leaving it in the scene.
 */
using System.Collections.Generic;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character
{
    internal class CharacterEquipmentControl : MonoObject
    {
        /// <summary>
        /// Holds one point per EEquipmentPoint. When two children report the same point, the
        /// duplicate is logged and the child enumerated later replaces the earlier one.
        /// </summary>
        private             Dictionary<EEquipmentPoint, CharacterPointEquipment>    characterPoints = new  Dictionary<EEquipmentPoint, CharacterPointEquipment>();
        private             GameObject                                              currentEquipment;

        protected override void onAwake()
        {
            base.onAwake();
            initCharacterPoints();
        }

        private void initCharacterPoints()
        {
            CharacterPointEquipment[] characterPointEquipment = GetComponentsInChildren<CharacterPointEquipment>();
            foreach (var _target in characterPointEquipment)
            {
                EEquipmentPoint ePointTarget = _target.getEPointTarget();
                if (characterPoints.ContainsKey(ePointTarget))
                {
                    Debug.Log($"Redundant characterPoints: {ePointTarget.ToString()}");
                }
                
                characterPoints[ePointTarget] = _target;
            }
        }

        internal CharacterPointEquipment getCharacterPoint(EEquipmentPoint _target)
        {
            if (characterPoints.ContainsKey(_target))
            {
                return characterPoints[_target];
            }

            return null;
        }

        internal void deployEquipment(EEquipmentPoint _pointTarget, GameObject _prefab)
        {
            destroyCurrentEquipment();
            GameObject equipment = Instantiate(_prefab);
            attachEquipment(_pointTarget, equipment);
        }

        internal void attachEquipment(EEquipmentPoint _point, GameObject _equipment)
        {
            // The reference is stored before the point check. Even when no point exists, the
            // object becomes the current equipment, and a later destroy or detach still acts on
            // it, only without it ever being parented.
            currentEquipment = _equipment;
            CharacterPointEquipment point = getCharacterPoint(_point);
            if (point == null)
            {
                return;
            }
            
            point.attachEquipment(currentEquipment);
        }

        internal void destroyCurrentEquipment()
        {
            if (currentEquipment != null)
            {
                Destroy(currentEquipment);
            }

            currentEquipment = null;
        }
        
        internal void detachCurrentEquipment()
        {
            if (currentEquipment != null)
            {
                currentEquipment.transform.SetParent(null);
            }

            currentEquipment = null;
        }

        public GameObject getCurrentEquipment()
        {
            return currentEquipment;
        }
    }
}
