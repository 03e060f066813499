/*
 * Contract for a placed growbed. It ties together the growbed's transient data, its separate plant
 * and fish storages, and the scene objects that represent it: transform, outline and game object.
 */
using Aquaponics.AquaponicsGrowbed.Storage;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace Aquaponics.AquaponicsGrowbed
{
    public interface IAquaponicsGrowbedItem
    {
        IAquaponicsGrowbedTransient getTransient();

        IAquaponicsStorageItem getPlantStorage();

        IAquaponicsStorageItem getFishStorage();

        Vector3 getPosition();

        Quaternion getRotation();

        GameObject getOutlineObject();

        bool isDeployed();

        void destroyObject();

        /// <summary>
        /// Accepts the base ITransient, while getTransient returns the narrower
        /// IAquaponicsGrowbedTransient.
        /// </summary>
        void setTransient(ITransient _newTransient);

        Transform getTransform();

        GameObject getGameObject();
    }
}
