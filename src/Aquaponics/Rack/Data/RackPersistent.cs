/*
 * Stores one rack's catalog entry as an editable asset whose values are read back through plain
 * getters. DatabaseRack finds these assets by id or key and prefers matching TSV rows for name,
 * description, price and unlock chapter.
 */
using Aquaponics.Commodity;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Rack.Data
{
    

    [CreateAssetMenu(fileName = "RackPersistent", menuName = "Aquaponics/Rack/RackPersistent")]
    public class RackPersistent : ScriptableObjectPersistent
    {
        /// <summary>
        /// key also links the asset to its TSV row, matched against the row's "key" attribute. When
        /// such a row exists, its values replace rackName, description, basePrice and
        /// requiredChapterToUnlock.
        /// </summary>
        [Header("Overridden by DatabaseRack.tsv")]
        [SerializeField] private string key;
        [SerializeField] private string rackName;
        [SerializeField] private int basePrice;
        [SerializeField] private ECommodityType commodityType;
        [SerializeField] private string description;
        [SerializeField] private GameObject prefab;
        [SerializeField] private Sprite icon;
        
        [SerializeField] private bool newItem;

        /// <summary>
        /// The default of 1 applies to newly created assets; DatabaseRack reports 0 only when no
        /// asset is found.
        /// </summary>
        [SerializeField] private int requiredChapterToUnlock = 1;
        
        /// <summary>
        /// New assets start locked.
        /// </summary>
        [Header("Reference Content")]
        [SerializeField] private bool locked = true;

        public string getRackName()
        {
            return rackName;
        }

        public GameObject getPrefab()
        {
            return prefab;
        }

        public ECommodityType getCommodityType()
        {
            return commodityType;
        }

        public int getBasePrice()
        {
            return basePrice;
        }

        public string getKey()
        {
            return key;
        }

        public bool isLocked()
        {
            return locked;
        }

        public int getRequiredChapterToUnlock()
        {
            return requiredChapterToUnlock;
        }

        public Sprite getIcon()
        {
            return icon;
        }

        public string getDescription()
        {
            return description;
        }


        public bool isNew()
        {
            return newItem;
        }
    }
}
