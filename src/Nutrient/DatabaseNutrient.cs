/*
 * Serves nutrient data by persistent id from a set of NutrientPersistent assets. A TSV file in
 * streaming assets can override the text, price and unlock values. Asset lookups go through
 * getPersistentWithId. The overridable getters first find the asset's key via
 * scriptableObjectData, then look for the TSV row whose "key" attribute matches, and use the
 * asset's own field when no row matches. The icon, prefabs and key are read only from the asset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Nutrient
{
    [CreateAssetMenu(fileName = "DatabaseNutrient", menuName = "Aquaponics/Nutrient/DatabaseNutrient")]
    public class DatabaseNutrient : PersistentDatabase<NutrientPersistent>
    {
        private const string DATABASE_NUTRIENT_TSV_PATH = "DatabaseNutrient.tsv";

        /// <summary>
        /// Runs the base setup first, then points the base database at the TSV. For example, a
        /// streaming assets folder "A/StreamingAssets" gives
        /// "A/StreamingAssets/DatabaseNutrient.tsv", with the separator chosen by Path.Combine for
        /// the platform.
        /// </summary>
        protected override void setup()
        {
            base.setup();
            string tsv_full_path = Path.Combine(Application.streamingAssetsPath, DATABASE_NUTRIENT_TSV_PATH);
            setTsvFilePath(tsv_full_path);
        }

        protected override async Task loadData()
        {
            await base.loadData();
        }
        
        public string getKey(int _persistentId)
        {
            return getPersistentWithId(_persistentId).getKey();
        }
        
        public Sprite getIconSprite(int _persistentId)
        {
            var nutrientData = getPersistentWithId(_persistentId);
            return nutrientData.getIcon();
        }

        /// <summary>
        /// Returns null when no asset carries this id.
        /// </summary>
        public GameObject getPrefab(int _idPersistentNutrient)
        {
            NutrientPersistent data = getPersistentWithId(_idPersistentNutrient);
            if (data == null) return null;

            return data.getPrefab();
        }

        /// <summary>
        /// Follows the same null-on-unknown-id rule as getPrefab.
        /// </summary>
        public GameObject getPrefabTakePoint(int _idPersistentNutrient)
        {
            var data = getPersistentWithId(_idPersistentNutrient);
            if(data == null) return null;
            
            return data.getPrefabTakePoint();
        }

        public GameObject getPrefabNutrientItem(int _idPersistentNutrient)
        {
            NutrientPersistent data = getPersistentWithId(_idPersistentNutrient);
            if (data == null) return null;

            return data.getPrefabNutrientItem();
        }
        
        public List<NutrientPersistent> getPersistentList()
        {
            return getSerializableObjectPersistents();
        }
        
        /// <summary>
        /// Scans linearly by id. With duplicate ids the first match wins, and an unknown id gives
        /// null.
        /// </summary>
        private NutrientPersistent getPersistentWithId(int _idNutrient)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idNutrient);
        }
        
        /// <summary>
        /// Maps the id to its asset key through scriptableObjectData, then scans the TSV rows for
        /// one whose "key" attribute equals it, using exact, case-sensitive string equality.
        /// Returns null when no row matches, and that null is what sends the public getters below
        /// to the asset fields.
        /// </summary>
        private IGenericPersistent getPersistentDataFromTSV(int _persistentId)
        {
            var key = getNutrientPersistentWithPersistentId(_persistentId).getKey();
            
            var persistentNutrient = base.getTsvData().FirstOrDefault(_obj => _obj.getAttribute<string>("key") == key);
            return persistentNutrient;
        }

        private NutrientPersistent getNutrientPersistentWithPersistentId(int _persistentId)
        {
            return this.scriptableObjectData.FirstOrDefault(_object => _object.getId() == _persistentId);
        }

        private NutrientPersistent getNutrienntPersistentWithKey(string _key)
        {
            return scriptableObjectData.FirstOrDefault(_object => _object.getKey() == _key);
        }


        /// <summary>
        /// The TSV value wins whenever a matching row exists. For example, an asset with key "k"
        /// and a TSV row keyed "k" returns that row's nutrientName; with no such row, the asset's
        /// nutrientName is returned.
        /// </summary>
        public string getName(int _persistentId)
        {
            IGenericPersistent persistentNutrient = getPersistentDataFromTSV(_persistentId);
            if (persistentNutrient != null)
            {
                return persistentNutrient.getAttribute<string>("nutrientName");
            }

            return getPersistentWithId(_persistentId).getNutrientName();
        }

        public string getDescription(int _persistentId)
        {
            IGenericPersistent persistentNutrient = getPersistentDataFromTSV(_persistentId);
            if (persistentNutrient != null)
            {
                return persistentNutrient.getAttribute<string>("description");
            }

            return getPersistentWithId(_persistentId).getDescription();
        }

        /// <summary>
        /// Reads the "basePrice" column as an int; converting the cell is left to getAttribute.
        /// </summary>
        public int getBasePrice(int _persistentId)
        {
            IGenericPersistent persistentNutrient = getPersistentDataFromTSV(_persistentId);
            if (persistentNutrient != null)
            {
                return persistentNutrient.getAttribute<int>("basePrice");
            }

            return getPersistentWithId(_persistentId).getBasePrice();
        }

        /// <summary>
        /// Uses the same TSV-then-asset order for the lock flag and, below, for the unlock chapter.
        /// An asset with no TSV row keeps its serialized values, which default to locked and
        /// chapter 1.
        /// </summary>
        public bool isLocked(int _persistentId)
        {
            IGenericPersistent persistentNutrient = getPersistentDataFromTSV(_persistentId);
            if (persistentNutrient != null)
            {
                return persistentNutrient.getAttribute<bool>("locked");
            }

            return getPersistentWithId(_persistentId).isLocked();
        }

        public int getRequiredChapterToUnlock(int _persistentId)
        {
            IGenericPersistent persistentNutrient = getPersistentDataFromTSV(_persistentId);
            if (persistentNutrient != null)
            {
                return persistentNutrient.getAttribute<int>("requiredChapterToUnlock");
            }

            return getPersistentWithId(_persistentId).getRequiredChapterToUnlock();
        }
        
    }
}
