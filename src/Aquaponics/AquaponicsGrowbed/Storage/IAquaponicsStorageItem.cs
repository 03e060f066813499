/*
 * A growbed storage that is deployed onto a game object and reports its storage kind, its stored
 * objects and a container count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.AquaponicsGrowbed.Storage
{
    public interface IAquaponicsStorageItem
    {
        void deploy(GameObject _gameObject);

        List<IAquaponicsStorageObject> getStorageObjects();

        EGrowbedStorageType getStorageType();

        int getCountContainer();
    }
}
