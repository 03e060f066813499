/*
 * Marks a character attachment point tagged with an EEquipmentPoint value. attachEquipment parents
 * an object here and zeroes its local position and rotation, so the object sits exactly on the
 * point.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character
{
    class CharacterPointEquipment : MonoObject
    {
        [SerializeField]
        EEquipmentPoint pointTarget;

        internal EEquipmentPoint getEPointTarget() { return pointTarget; }
        internal void attachEquipment(GameObject _equipment)
        {
            _equipment.transform.SetParent(this.transform);
            _equipment.transform.localPosition = Vector3.zero;
            _equipment.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
