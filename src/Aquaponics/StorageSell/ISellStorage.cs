/*
 * Storage of sellable game objects: a capacity, one or several container transforms, add, remove
 * and remove-all, and the goods type it holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public interface ISellStorage
    {
        void add(GameObject _object);
        Transform getContainer();
        List<Transform> getContainers();
        int getMaxStorageCount();
        List<GameObject> getStorageObjects();
        void remove(GameObject _object);
        void removeAll();
        EStorageSellType getStorageType();
    }
}
