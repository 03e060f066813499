/*
 * Base for sell storages: keeps the list of stored objects and leaves capacity, containers and
 * storage type to subclasses.
 */
using System;
using System.Collections.Generic;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public abstract class SellStorage : MonoObject, ISellStorage
    {
        private List<GameObject> storageObjects = new List<GameObject>();

        public abstract EStorageSellType getStorageType();
        
        public virtual void add(GameObject _object)
        {
            storageObjects.Add(_object);
        }

        internal bool isStorageExist()
        {
            // True while the recorded count is below getMaxStorageCount; with the base maximum of
            // 0 it is always false.
            return storageObjects.Count < getMaxStorageCount();
        }

        public virtual void remove(GameObject _object)
        {
            if (storageObjects.Exists(t => t == _object))
            {
                storageObjects.Remove(_object);
            }
        }

        public void removeAll()
        {
            // Walks backwards because each remove call shrinks the list, and calling the virtual
            // remove lets subclass detaching run for each object.
            for (int i = storageObjects.Count - 1; i >= 0; i--)
            {
                remove(storageObjects[i]);
            }
            storageObjects.Clear();
        }
 
        public List<GameObject> getStorageObjects()
        {
            // Returns the live list, not a copy.
            return storageObjects;
        }

        public virtual Transform getContainer()
        {
            return null;
        }

        public virtual List<Transform> getContainers()
        {
            return new List<Transform>();
        }

        public virtual int getMaxStorageCount()
        {
            return 0;
        }
    }
}
