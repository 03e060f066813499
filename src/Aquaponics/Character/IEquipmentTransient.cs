/*
 * Runtime equipment data giving the animation and hand point, the two values that carryingObject
 * otherwise takes explicitly.
 */
using UnityEngine;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Character
{
    public interface IEquipmentTransient : ITransient
    {
        EAnimationParameter getCharacterAnimation();

        EEquipmentPoint getEquipmentPoint();
    }
}
