/*
 * Looks up equipment configuration assets by persistent id for CharacterObject. Each getter runs
 * its own linear search over scriptableObjectData. For an unknown id it returns a fixed fallback
 * instead of throwing: a null prefab, the LeftHand point or the None animation.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Character
{
    [CreateAssetMenu(fileName = "NewDatabaseEquipment", menuName = "Aquaponics/Character/Equipment/DatabaseEquipment", order = 0)]
    public class DatabaseEquipment : PersistentDatabase<EquipmentPersistent>
    {
        public IEquipmentPersistent find(int _persistentId)
        {
            // List.Find returns the first asset whose id matches, or null when none does; each
            // getter below tests for that null.
            return scriptableObjectData.Find(t => t.getId() == _persistentId);
        }

        public GameObject getPrefab(int _persistentId)
        {
            IEquipmentPersistent equipmentPersistent = find(_persistentId);
            if (equipmentPersistent == null)
            {
                return null;
            }

            return equipmentPersistent.getPrefabEquipment();
        }

        public EEquipmentPoint getEquipmentPoint(int _persistentId)
        {
            IEquipmentPersistent equipmentPersistent = find(_persistentId);
            if (equipmentPersistent == null)
            {
                return EEquipmentPoint.LeftHand;
            }

            return equipmentPersistent.getEquipmentPoint();
        }

        public EAnimationParameter getAnimationParameter(int _persistentId)
        {
            IEquipmentPersistent equipmentPersistent = find(_persistentId);
            if (equipmentPersistent == null)
            {
                return EAnimationParameter.None;
            }

            return equipmentPersistent.getCharacterAnimation();
        }
    }
}
