/*
 * Inspector-edited asset describing one kind of carried equipment: the carry bool to raise, the
 * point to attach to and the prefab to instantiate. DatabaseEquipment reads these three values
 * through its id lookups.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Character
{
    [CreateAssetMenu(fileName = "NewCharacterEquipment", menuName = "Aquaponics/Character/Equipment/EquipmentPersistent", order = 0)]
    public class EquipmentPersistent : ScriptableObjectPersistent, IEquipmentPersistent
    {
        [SerializeField]
        private EAnimationParameter characterAnimation;
        [SerializeField]
        private EEquipmentPoint     equipmentPoint;
        [SerializeField]
        private GameObject          prefabEquipment;

        public EAnimationParameter getCharacterAnimation()
        {
            return characterAnimation;
        }

        public EEquipmentPoint getEquipmentPoint()
        {
            return equipmentPoint;
        }

        public GameObject getPrefabEquipment()
        {
            return prefabEquipment;
        }
    }
}
