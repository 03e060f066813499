/*
 * Serves rack catalog data by combining rack ScriptableObject assets, which the PersistentDatabase
 * base class supplies, with rows read from a TSV file in streaming assets. setup points the base
 * class at that file. The text and price getters then resolve an id or key to an asset and match
 * the asset's key against a TSV row's "key" attribute. When such a row exists its value is
 * returned; otherwise the asset's own field is used. Every lookup is a linear FirstOrDefault scan,
 * so with duplicate ids or keys the first match wins.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Commodity;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Rack.Data
{
    [CreateAssetMenu(fileName = "DatabaseRack", menuName = "Aquaponics/Rack/DatabaseRack")]
    public class DatabaseRack : PersistentDatabase<RackPersistent>
    {
        private const string DATABASE_RACK_TSV_PATH = "DatabaseRack.tsv";

        /// <summary>
        /// Runs base.setup first, then joins streamingAssetsPath and the file name with the
        /// platform separator so the base class reads the TSV from the player's streaming assets
        /// folder.
        /// </summary>
        protected override void setup()
        {
            base.setup();

            string path = System.IO.Path.Combine(Application.streamingAssetsPath, DATABASE_RACK_TSV_PATH);
            setTsvFilePath(path);
        }

        protected override async Task loadData()
        {
            await base.loadData();
        }
        
        /// <summary>
        /// Translates an id to a TSV row through the asset's key. The id must belong to a loaded
        /// asset, because the asset lookup result is dereferenced directly.
        /// </summary>
        private IGenericPersistent getPersistentDataFromTSV(int _id)
        {
            string key = getPersistentWithId(_id).getKey();
            return getPersistentDataFromTSVByKey(key);
        }

        private IGenericPersistent getPersistentDataFromTSVByKey(string _key)
        {
            // Returns null when no row carries this key, which every caller treats as "use the
            // asset value instead".
            return getTsvData().FirstOrDefault(_obj => _obj.getAttribute<string>("key") == _key);
        }

        public GameObject getPrefab(int _idBox)
        {
            // An unknown id yields null here rather than throwing.
            RackPersistent rack = getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idBox);
            if (rack != null)
            {
                return rack.getPrefab();
            }

            return null;
        }

        private RackPersistent getPersistentWithId(int _idRack)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idRack);
        }

        private RackPersistent getPersistentWithKey(string _keyRack)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_p => _p.getKey() == _keyRack);
        }

        public List<RackPersistent> getPersistentListWithBuyAbleType()
        {
            return getSerializableObjectPersistents();
        }


        public ECommodityType getCommodityType(int _persistentId)
        {
            return getPersistentWithId(_persistentId).getCommodityType();
        }
        
        public bool isCommodityTypePlant(int _persistentId)
        {
            return getCommodityType(_persistentId) == ECommodityType.Plant;
        }


        /// <summary>
        /// Prefers the TSV "rackName" column; the asset's rackName is used only when no TSV row
        /// shares the rack's key.
        /// </summary>
        public string getName(int _persistentId)
        {
            var tsvFile = getPersistentDataFromTSV(_persistentId);
            return tsvFile != null 
                ? tsvFile.getAttribute<string>("rackName") 
                : getPersistentWithId(_persistentId).getRackName();
        }
        
        /// <summary>
        /// Key-based variant that tolerates unknown keys: with neither a TSV row nor an asset it
        /// returns an empty string.
        /// </summary>
        public string getNameByKey(string _key)
        {
            var tsvFile = getPersistentDataFromTSVByKey(_key);
            if (tsvFile != null) return tsvFile.getAttribute<string>("rackName");

            RackPersistent rackPersistent = getPersistentByKey(_key);
            return rackPersistent != null ? rackPersistent.getRackName() : "";
        }

        public Sprite getIconSprite(int _persistentId)
        {
            return getPersistentWithId(_persistentId).getIcon();
        }

        public string getDescription(int _persistentId)
        {
            var tsvFile = getPersistentDataFromTSV(_persistentId);
            return tsvFile != null 
                ? tsvFile.getAttribute<string>("description") 
                : getPersistentWithId(_persistentId).getDescription();
        }

        public string getKey(int _persistentId)
        {
            return getPersistentWithId(_persistentId).getKey();
        }
        
        /// <summary>
        /// Expects a known key, since the asset found by key is dereferenced directly.
        /// </summary>
        public int getIdFromKey(string _key)
        {
            return getPersistentWithKey(_key).getId();
        }

        public int getBasePrice(int _persistentId)
        {
            var tsvFile = getPersistentDataFromTSV(_persistentId);
            return tsvFile != null
                ? tsvFile.getAttribute<int>("basePrice")
                : getPersistentWithId(_persistentId).getBasePrice();
        }
        
        /// <summary>
        /// Same TSV-then-asset order as getBasePrice, but an unknown key gives 0 instead of
        /// throwing.
        /// </summary>
        public int getBasePriceByKey(string _key)
        {
            var tsvFile = getPersistentDataFromTSVByKey(_key);
            if (tsvFile != null) return tsvFile.getAttribute<int>("basePrice");
            
            RackPersistent rackPersistent = getPersistentByKey(_key);
            return rackPersistent != null ? rackPersistent.getBasePrice() : 0;
        }

        /// <summary>
        /// Read only from the asset, not the TSV; an unknown id counts as not locked.
        /// </summary>
        public bool isLocked(int _idPersistent)
        {
            RackPersistent rackPersistent = getPersistentWithId(_idPersistent);
            return rackPersistent != null && rackPersistent.isLocked();
        }

        /// <summary>
        /// The TSV column wins when present. An unknown id returns 0, not the asset default of 1,
        /// because there is no asset to fall back to.
        /// </summary>
        public int getRequiredChapterToUnlock(int _idPersistent)
        {
            RackPersistent rackPersistent = getPersistentWithId(_idPersistent);
            var tsvFile = rackPersistent != null ? getPersistentDataFromTSVByKey(rackPersistent.getKey()) : null;

            if (tsvFile != null)
            {
                return tsvFile.getAttribute<int>("requiredChapterToUnlock");
            }

            return rackPersistent != null ? rackPersistent.getRequiredChapterToUnlock() : 0;
        }

        public RackPersistent getPersistentByKey(string _key)
        {
            return getSerializableObjectPersistents().FirstOrDefault(_p => _p.getKey() == _key);
        }
        

        /// <summary>
        /// Read only from the asset, never from the TSV; the id must exist.
        /// </summary>
        public bool isNew(int _persistentId)
        {
            return getPersistentWithId(_persistentId).isNew();
        }
    }
}
