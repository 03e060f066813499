/*
 * Serves commodity definitions by id or key from ScriptableObject assets, with some values read
 * from a TSV file in StreamingAssets when a matching row exists. For price, description, name and
 * unlock chapter, the id is mapped to the asset's key, and the TSV row whose "key" column matches
 * takes precedence over the asset's own value. Lookups are linear scans that return the first
 * match. Unknown ids fall back to null, empty strings, 0, 1.0, -1 or false depending on the
 * method. Plant and Fish lists are cached on demand and emptied on each reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quantum.Core.Common;
using Quantum.Core.Data.Persistent;
using UnityEngine;
using UnityEngine.Serialization;

namespace Aquaponics.Commodity
{
    [CreateAssetMenu(fileName = "DatabaseCommodity", menuName = "Hydroponics/DatabaseCommodity")]
    public class DatabaseCommodity : PersistentDatabase<CommodityPersistent>
    {
        private const string DATABASE_COMMODITY_TSV_PATH = "DatabaseCommodity.tsv";

        protected override void setup()
        {
            base.setup();
            // Path.Combine joins the StreamingAssets folder with the file name, so the TSV must
            // sit at the root of that folder.
            string tsvFilePath = System.IO.Path.Combine(Application.streamingAssetsPath, DATABASE_COMMODITY_TSV_PATH);
            setTsvFilePath(tsvFilePath);
        }

        protected override async Task loadData()
        {
            // Emptying both caches after the base load makes the next type query rebuild them from
            // the freshly loaded assets.
            await base.loadData();
            listCommodityPersistentPlant = new List<CommodityPersistent>();
            listCommodityPersistentFish = new List<CommodityPersistent>();
        }

        /// <summary>
        /// The icon getters return null for an unknown id, so callers must handle a missing sprite.
        /// </summary>
        public Sprite getIcon(int _idCommodity)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getIcon();
            }

            return null;
        }

        public Sprite getIconSeed(int _idCommodity)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getIconSeed();
            }

            return null;
        }

        /// <summary>
        /// The prefab comes straight from the asset; no TSV column is consulted for it.
        /// </summary>
        public GameObject getPrefab(int _idTypeCommodity)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getPrefab();
            }

            return null;
        }

        /// <summary>
        /// Finds the first asset with the given id, or null; most id-based getters below start
        /// here.
        /// </summary>
        private CommodityPersistent getCommodityPersistentWithType(int _idTypeCommodity)
        {
            return scriptableObjectData.FirstOrDefault(_object => _object.getId() == _idTypeCommodity);
        }

        /// <summary>
        /// String == is an ordinal comparison, and the first asset with that key wins.
        /// </summary>
        private CommodityPersistent getCommodityPersistentWithKey(string _key)
        {
            return scriptableObjectData.FirstOrDefault(_object => _object.getKey() == _key);
        }

        /// <summary>
        /// Per-type caches filled on first request by getCommodityListPersistentWithType.
        /// </summary>
        private List<CommodityPersistent> listCommodityPersistentPlant = new List<CommodityPersistent>();
        private List<CommodityPersistent> listCommodityPersistentFish = new List<CommodityPersistent>();

        public List<CommodityPersistent> getCommodityListPersistentWithType(ECommodityType _commodityType)
        {
            // Stays a new empty list for any type other than Plant or Fish.
            List<CommodityPersistent> retVal = new List<CommodityPersistent>();
            if (_commodityType == ECommodityType.Plant)
            {
                // An empty cache counts as not yet built, so a type with no commodities is
                // rescanned on every call.
                if (listCommodityPersistentPlant.Count == 0)
                {
                    listCommodityPersistentPlant = createCommodityListPersistentWithType(ECommodityType.Plant);
                }

                // The cached list itself is returned, so changes a caller makes to it show up in
                // later calls until the next load.
                retVal = listCommodityPersistentPlant;
            }
            else if (_commodityType == ECommodityType.Fish)
            {
                if (listCommodityPersistentFish.Count == 0)
                {
                    listCommodityPersistentFish = createCommodityListPersistentWithType(ECommodityType.Fish);
                }

                retVal = listCommodityPersistentFish;
            }

            return retVal;
        }

        private List<CommodityPersistent> createCommodityListPersistentWithType(ECommodityType _commodityType)
        {
            List<CommodityPersistent> retVal = new List<CommodityPersistent>();
            // Filters getSerializableObjectPersistents() by type and keeps its order.
            for (int index = 0; index < getSerializableObjectPersistents().Count; index++)
            {
                if (getSerializableObjectPersistents()[index].getCommodityType() == _commodityType)
                {
                    retVal.Add(getSerializableObjectPersistents()[index]);
                }
            }

            return retVal;
        }

        public bool isPlant(int _idTypeCommodity)
        {
            // An unknown id maps to None, so it is neither plant nor fish.
            return getCommodityType(_idTypeCommodity) == ECommodityType.Plant;
        }

        public bool isFish(int _idTypeCommodity)
        {
            return getCommodityType(_idTypeCommodity) == ECommodityType.Fish;
        }

        public ECommodityType getCommodityType(int _idTypeCommodity)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getCommodityType();
            }

            return ECommodityType.None;
        }

        public GameObject getCurrentPhasePrefab(int _idTypeCommodity, float _growthPercent)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getCurrentPhasePrefab(_growthPercent);
            }

            return null;
        }

        public float getCurrentPhaseScale(int _idTypeCommodity, float _growthPercent)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getCurrentPhaseScale(_growthPercent);
            }

            // A neutral scale of 1 is returned when no asset has the id.
            return 1.0f;
        }

        public int getCurrentGrowthPhase(int _idTypeCommodity, float _growthPercent)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getCurrentGrowthPhase(_growthPercent);
            }

            // An unknown id reports growth phase 0.
            return 0;
        }

        private IGenericPersistent getPersistentDataFromTSV(int _idTypeCommodity)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithType(_idTypeCommodity);
            if (commodityPersistent == null)
            {
                return null;
            }

            string key = commodityPersistent.getKey();
            // This is a two-step match: the id gives the asset's key, and the key selects the
            // first TSV row whose "key" attribute equals it. With no asset or no row the result is
            // null, which sends callers to the asset value.
            return getTsvData().FirstOrDefault(_obj => _obj.getAttribute<string>("key") == key);
        }

        public int getIdByKey(string _key)
        {
            CommodityPersistent commodityPersistent = getCommodityPersistentWithKey(_key);
            if (commodityPersistent == null)
            {
                // -1 signals that no asset carries this key.
                return -1;
            }

            return commodityPersistent.getId();
        }

        public int getBasePrice(int _idTypeCommodity)
        {
            IGenericPersistent persistentData = getPersistentDataFromTSV(_idTypeCommodity);
            if (persistentData != null)
            {
                return persistentData.getAttribute<int>("basePrice");
            }

            return getCommodityPersistentWithType(_idTypeCommodity).getBasePrice();
        }

        public int getNumbeOfItemInABox(int _idTypeCommodity)
        {
            return 12;
        }

        public string getDescription(int _idTypeCommodity)
        {
            IGenericPersistent persistentData = getPersistentDataFromTSV(_idTypeCommodity);
            if (persistentData != null)
            {
                return persistentData.getAttribute<string>("description");
            }

            return getCommodityPersistentWithType(_idTypeCommodity).getDescription();
        }

        public GameObject getSellPrefab(int _idTypeCommodity)
        {
            // Same id search as getCommodityPersistentWithType, written inline.
            CommodityPersistent commodityPersistent = scriptableObjectData.FirstOrDefault(_object => _object.getId() == _idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getSellPrefab();
            }

            return null;
        }

        public string getCommodityName(int _idTypeCommodity)
        {
            IGenericPersistent persistentData = getPersistentDataFromTSV(_idTypeCommodity);
            if (persistentData != null)
            {
                return persistentData.getAttribute<string>("commodityName");
            }

            // The name falls back to the asset and then to an empty string, so an unknown id
            // returns "" here.
            CommodityPersistent commodityPersistent = scriptableObjectData.FirstOrDefault(_object => _object.getId() == _idTypeCommodity);
            if (commodityPersistent != null)
            {
                return commodityPersistent.getCommodityName();
            }

            return "";
        }

        public string getKey(int _idPersistent)
        {
            CommodityPersistent persistent = getCommodityPersistentWithType(_idPersistent);
            if (persistent != null)
            {
                return persistent.getKey();
            }

            // An empty string stands for an unknown id.
            return "";
        }

        public bool isLocked(int _idPersistent)
        {
            CommodityPersistent persistent = getCommodityPersistentWithType(_idPersistent);
            // An unknown id counts as unlocked.
            return persistent != null && persistent.isLocked();
        }

        public int getRequiredChapterToUnlock(int _idPersistent)
        {
            IGenericPersistent persistentData = getPersistentDataFromTSV(_idPersistent);
            if (persistentData != null)
            {
                return persistentData.getAttribute<int>("requiredChapterToUnlock");
            }

            CommodityPersistent persistent = getCommodityPersistentWithType(_idPersistent);
            if (persistent == null)
            {
                // An unknown id needs chapter 0; this is reached only after the TSV row lookup has
                // also failed.
                return 0;
            }

            return persistent.getRequiredChapterToUnlock();
        }

        public float getMaxGrowthOnPhase(int _persistentId, int _phase)
        {
            CommodityPersistent persistent = getCommodityPersistentWithType(_persistentId);
            if (persistent == null)
            {
                // An unknown id reports 0 as the phase's growth ceiling.
                return 0;
            }

            return persistent.getMaxGrowthOnPhase(_phase);
        }
    }
}
