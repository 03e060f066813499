/*
 * Persistent equipment definition: the same animation and hand point as the transient, plus an
 * equipment prefab.
 */
using UnityEngine;
using Quantum.Core.Data.Persistent;

namespace Aquaponics.Character
{
    public interface IEquipmentPersistent : IPersistent
    {
        EAnimationParameter getCharacterAnimation();

        EEquipmentPoint getEquipmentPoint();

        GameObject getPrefabEquipment();
    }
}
