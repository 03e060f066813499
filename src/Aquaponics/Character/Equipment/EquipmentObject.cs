/*
 * Declares an empty MonoObject subclass with no members of its own.
 */
using Quantum;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character.Equipment
{
    public class EquipmentObject : MonoObject
    {

    }
}
