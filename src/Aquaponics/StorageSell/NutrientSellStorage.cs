/*
 * Sell storage for nutrients with a fixed capacity of 99, where every item shares one container,
 * the transform of a random area picker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public class NutrientSellStorage : SellStorage
    {
        [SerializeField]
        private global::Sandbox.RandomAreaPicker randomAreaPicker;
        
        public override void add(GameObject _object)
        {
            if (!isStorageExist())
            {
                return;
            }
            
            base.add(_object);
        }
        
        public override void remove(GameObject _object)
        {
            base.remove(_object);
            _object.transform.SetParent(null);
        }

        /// <summary>
        /// The same transform is returned regardless of how much is stored.
        /// </summary>
        public override Transform getContainer()
        {
            return getEmptyContainer();
        }
        
        public override List<Transform> getContainers()
        {
            // Always lists exactly one entry, unlike the per-slot lists of the other storages.
            return new List<Transform>() { randomAreaPicker.transform };
        }

        private Transform getEmptyContainer()
        {
            return randomAreaPicker.transform;
        }
        
        public override int getMaxStorageCount()
        {
            return 99;
        }
        
        public override EStorageSellType getStorageType()
        {
            return EStorageSellType.Nutrient;
        }
    }
}
