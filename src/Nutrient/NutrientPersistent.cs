/*
 * Defines an editor-created asset that holds one nutrient's static data as serialized fields, read
 * through plain getters with no logic. DatabaseNutrient replaces the name, description, base
 * price, lock flag and unlock chapter with TSV values when a TSV row shares this asset's key. The
 * icon and prefabs are only ever read from here.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Nutrient
{
    [CreateAssetMenu(fileName = "NutrientPersistent", menuName = "Aquaponics/Nutrient/NutrientPersistent")]
    public class NutrientPersistent : ScriptableObjectPersistent
    {
        /// <summary>
        /// Links this asset to its TSV row; DatabaseNutrient compares it with the row's "key"
        /// attribute by exact string equality.
        /// </summary>
        [SerializeField] private string key;
        
        [Header("Overriden by DatabaseNutrient.tsv")]
        [SerializeField] private string nutrientName;
        [SerializeField] private string description;
        [SerializeField] private int basePrice;
        [SerializeField] private int nutrientCount = 1;
        /// <summary>
        /// Range limits only the inspector slider to 0–100; a value set another way is returned as
        /// stored.
        /// </summary>
        [SerializeField, Range(0, 100)] private float nutrientPercentageEffect;
        /// <summary>
        /// New assets start locked and gated at chapter 1.
        /// </summary>
        [SerializeField] private bool locked = true;
        [SerializeField] private int requiredChapterToUnlock = 1;

        [Header("Cannot Overriden by DatabaseNutrient.tsv")]
        [SerializeField] private Sprite icon;
        [SerializeField] private GameObject prefab;
        [SerializeField] private GameObject prefabTakePoint;
        [SerializeField] private GameObject prefabNutrientItem;

        public string getNutrientName()
        {
            return nutrientName;
        }

        public string getDescription()
        {
            return description;
        }

        public Sprite getIcon()
        {
            return icon;
        }

        public int getBasePrice()
        {
            return basePrice;
        }

        public GameObject getPrefab()
        {
            return prefab;
        }

        public GameObject getPrefabTakePoint()
        {
            return prefabTakePoint;
        }

        public GameObject getPrefabNutrientItem()
        {
            return prefabNutrientItem;
        }

        public float getNutrientPercentageEffect()
        {
            return nutrientPercentageEffect;
        }

        public int getNutrientCount()
        {
            return nutrientCount;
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
    }
}
