/*
 * Sell storage for plants with one slot per inspector-assigned container transform; a slot counts
 * as free while it has no children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Aquaponics.StorageSell
{
    public class PlantSellStorage : SellStorage
    {                
        [SerializeField]
        public List<Transform> containers = new List<Transform>();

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
            // Detaching matters because emptiness is judged by childCount: a plant still parented
            // to its slot would keep that slot taken.
            _object.transform.SetParent(null);
        }

        public override Transform getContainer()
        {
            return getEmptyContainer();
        }
        
        public override List<Transform> getContainers()
        {
            return containers
                    .Where(_t => _t.childCount == 0)
                    .ToList();
        }

        private Transform getEmptyContainer()
        {
            // Returns the first childless container in list order, or null when all are taken.
            return containers.Find(t => t.childCount == 0); 
        }
        
        public override int getMaxStorageCount()
        {
            return containers.Count;
        }
        
        public override EStorageSellType getStorageType()
        {
            return EStorageSellType.Plant;
        }
    }
}
