/*
 * Asset-menu database of BoxPersistent entries, with lookups by id, key, commodity type and box
 * type, a list of all prefabs, and a random id. Each lookup scans the entries linearly.
 * Single-result queries return the first match or null. List queries build a new list, which is
 * empty when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Box.Data
{
    [CreateAssetMenu(fileName = "DatabaseBox", menuName = "Aquaponics/Box/DatabaseBox")]
    public class DatabaseBox : PersistentDatabase<BoxPersistent>
    {
        public GameObject getPrefab(int _idBox)
        {
            // Returns a null prefab when no entry has the id.
            BoxPersistent persistent = getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idBox);
            return persistent != null ? persistent.getPrefab() : null;
        }
        
        public List<GameObject> getBoxPrefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();

            // Each entry adds its prefab, null or not, so the list has one element per entry in
            // the same order.
            foreach (BoxPersistent seedPersistent in getSerializableObjectPersistents())
            {
                prefabs.Add(seedPersistent.getPrefab());
            }
            
            return prefabs;
        }

        public int getRandomId()
        {
            int countData = scriptableObjectData.Count;
            // The int overload of Random.Range excludes the upper bound, so for a non-empty
            // database the index lies in 0..count-1.
            int index = Random.Range(0, countData);
            return scriptableObjectData[index].getId();
        }

        public List<int> getIdBoxesByCommodityType(int _commodityType)
        {
            // Negative codes return an empty list at once; other values are compared with each
            // entry's enum value cast to int.
            if (_commodityType < 0)
            {
                return new List<int>();
            }
            
            List<BoxPersistent> boxPersistents = getSerializableObjectPersistents()
                    .Where(_p => (int) _p.getCommodityType() == _commodityType)
                    .ToList();

            List<int> ids = new List<int>();
            foreach (BoxPersistent persistent in boxPersistents)
            {
                ids.Add(persistent.getId());
            }
            
            return ids;
        }
        
        public List<int> getIdBoxesByType(EBoxType _boxType)
        {
            List<BoxPersistent> boxPersistents = getSerializableObjectPersistents();

            List<int> ids = new List<int>();
            foreach (BoxPersistent persistent in boxPersistents)
            {
                // Exact enum match; entries of any other box type are left out.
                if (persistent.getBoxType() == _boxType)
                {
                    ids.Add(persistent.getId());
                }
            }
            
            return ids;
        }
        
        public BoxPersistent getBoxByKey(string _key)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_box => _box.getKey() == _key);
        }

        public BoxPersistent getBoxById(int _persistentId)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_box => _box.getId() == _persistentId);
        }
    }
}
