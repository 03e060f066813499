using Aquaponics.Character.Inventory;
using Quantum.Core.Objects;
using Quantum.Core.ResourceProviders;
using Quantum.Core.Signals;
using UnityEngine;

namespace Aquaponics.Character
{
    /// <summary>
    /// Defines where an equipment should be placed in a character's body.
    /// </summary>
    enum EEquipmentPoint
    {
        LEFT_HAND,
    }

    class CharacterPointEquipment : MonoObject
    {
        [SerializeField]
        EEquipmentPoint pointTarget;

        internal EEquipmentPoint getEPointTarget() { return pointTarget; }
        /// <summary>
        /// Parents the equipment to this point and zeroes its local position and rotation, so any
        /// offset it had before is discarded.
        /// </summary>
        internal void attachEquipment(GameObject _equipment)
        {
            _equipment.transform.SetParent(this.transform);
            _equipment.transform.localPosition = Vector3.zero;
            _equipment.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
