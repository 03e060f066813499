/*
 * Serves employee definitions from two sources: ScriptableObject assets and a DatabaseEmployee.tsv
 * file in StreamingAssets. An employee is found by numeric id in the asset list and its key is
 * read. The TSV row whose "key" column matches then supplies name, stats, default role, hire cost,
 * contract days and unlock chapter, and the asset fields are used only when no row is found. Tier,
 * image, prefab, locked state and farmer priorities come from the asset alone. Unknown ids return
 * neutral defaults such as empty strings, 0, None, Rookie or null rather than failing.
 */
using Quantum.Core.Data.Persistent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    [CreateAssetMenu(fileName = "EmployeeDatabase", menuName = "Hydroponics/EmployeeDatabase")]
    public class EmployeeDatabase : PersistentDatabase<EmployeePersistent>, IDatabaseEmployee
    {
        /// <summary>
        /// Relative file name; setup joins it with Application.streamingAssetsPath.
        /// </summary>
        private const string DATABASE_EMPLOYEE_TSV_PATH = "DatabaseEmployee.tsv";
        /// <summary>
        /// Starts empty and is filled on the first call to getListOfWorkType.
        /// </summary>
        private List<EEmployeeWorkType> listOfWorkType = new List<EEmployeeWorkType>();

        /// <summary>
        /// Base setup runs first, then the full TSV path under StreamingAssets is registered
        /// through setTsvFilePath.
        /// </summary>
        protected override void setup()
        {
            base.setup();
            var pathTsv = Path.Combine(Application.streamingAssetsPath, DATABASE_EMPLOYEE_TSV_PATH);
            setTsvFilePath(pathTsv);
        }

        /// <summary>
        /// Builds the five roles in the order None, Farmer, Restocker, Cashier, Builder on first
        /// use. The same list instance is returned on every call, so a caller that changes it
        /// changes what later callers see. If it is ever emptied, the next call rebuilds it.
        /// </summary>
        public List<EEmployeeWorkType> getListOfWorkType()
        {
            if (listOfWorkType.Count == 0)
            {
                listOfWorkType = new List<EEmployeeWorkType>()
                {
                    EEmployeeWorkType.None,
                    EEmployeeWorkType.Farmer,
                    EEmployeeWorkType.Restocker,
                    EEmployeeWorkType.Cashier,
                    EEmployeeWorkType.Builder
                };
            }

            return listOfWorkType;
        }

        /// <summary>
        /// Returns the display label for a role; a value outside the five cases gives an empty
        /// string.
        /// </summary>
        public string getWorkTypeName(EEmployeeWorkType _workTypeEnum)
        {
            var workTypeName = "";
            switch (_workTypeEnum)
            {
                case EEmployeeWorkType.None:
                    workTypeName = "Do Nothing";
                    break;
                case EEmployeeWorkType.Farmer:
                    workTypeName = "Farming";
                    break;
                case EEmployeeWorkType.Restocker:
                    workTypeName = "Shelf Stocking";
                    break;
                case EEmployeeWorkType.Cashier:
                    workTypeName = "Cashier";
                    break;
                case EEmployeeWorkType.Builder:
                    workTypeName = "Builder";
                    break;
            }
            return workTypeName;
        }

        /// <summary>
        /// If ids repeat, the first asset with a matching id wins; no match gives null.
        /// </summary>
        private EmployeePersistent getPersistentWithId(int _id)
        {
            return scriptableObjectData.FirstOrDefault(_object => _object.getId() == _id);
        }

        private EmployeePersistent getPersistentWithKey(string _key)
        {
            // Same lookup by key: first match or null.
            return scriptableObjectData.FirstOrDefault(_object => _object.getKey() == _key);
        }

        /// <summary>
        /// Goes from id to asset to key to the first TSV row whose "key" attribute equals it.
        /// Returns null when the id has no asset or the key has no row, which makes each public
        /// getter fall back to the asset fields.
        /// </summary>
        private IGenericPersistent getPersistentDataFromTSV(int _id)
        {
            // get the key to find the correct data
            var persistent = getPersistentWithId(_id);
            if (persistent == null)
            {
                return null;
            }
            var key = persistent.getKey();
            return getTsvData().FirstOrDefault(_obj => _obj.getAttribute<string>("key") == key);
        }

        /// <summary>
        /// Reverse lookup from key to id; returns -1 when no asset has that key.
        /// </summary>
        public int getIdByKey(string _key)
        {
            var data = getPersistentWithKey(_key);
            if (data == null)
            {
                return -1;
            }
            return data.getId();
        }
        
        
        public List<EmployeePersistent> getPersistentList()
        {
            return getSerializableObjectPersistents();
        }


        /// <summary>
        /// Asset key for an id, or an empty string when no asset has that id.
        /// </summary>
        public string getKey(int _id)
        {
            var persistent = getPersistentWithId(_id);
            return persistent != null ? persistent.getKey() : "";
        }

        /// <summary>
        /// The TSV "employeeName" wins over the asset's name; when neither a row nor an asset
        /// exists, the result is an empty string.
        /// </summary>
        public string getName(int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                return tsvPersistentData.getAttribute<string>("employeeName");
            }
            
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getName() : "";
        }

        /// <summary>
        /// Picks the TSV column for the role: statFarming, statStocking, statCashier or
        /// statBuilder. Role None returns 0 even when a row exists. Without a row the asset's
        /// getStat is used, and an unknown id gives 0.
        /// </summary>
        public int getStat(EEmployeeWorkType _workType, int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                var stat = 0;
                switch (_workType)
                {
                    case EEmployeeWorkType.Farmer:
                        stat = tsvPersistentData.getAttribute<int>("statFarming");
                        break;
                    case EEmployeeWorkType.Restocker:
                        stat = tsvPersistentData.getAttribute<int>("statStocking");
                        break;
                    case EEmployeeWorkType.Cashier:
                        stat = tsvPersistentData.getAttribute<int>("statCashier");
                        break;
                    case EEmployeeWorkType.Builder:
                        stat = tsvPersistentData.getAttribute<int>("statBuilder");
                        break;
                }
                return stat;
            }

            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getStat(_workType) : 0;
        }

        /// <summary>
        /// Same pattern for the four farmer sub-stats, read from statHardWork, statPlanting,
        /// statMaintenance and statHarvest; None or an unknown id gives 0.
        /// </summary>
        public int getStatFarmer(EEmployeeFarmerStats _stat, int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                var stat = 0;
                switch (_stat)
                {
                    case EEmployeeFarmerStats.HardWork:
                        stat = tsvPersistentData.getAttribute<int>("statHardWork");
                        break;
                    case EEmployeeFarmerStats.Planting:
                        stat = tsvPersistentData.getAttribute<int>("statPlanting");
                        break;
                    case EEmployeeFarmerStats.Maintenance:
                        stat = tsvPersistentData.getAttribute<int>("statMaintenance");
                        break;
                    case EEmployeeFarmerStats.Harvest:
                        stat = tsvPersistentData.getAttribute<int>("statHarvest");
                        break;
                }
                return stat;
            }

            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getStatFarmer(_stat) : 0;
        }

        public EEmployeeWorkType getDefaultActiveRole(int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                // The TSV stores the role as an integer rather than as the enum name.
                var defaultActiveRoleInt = tsvPersistentData.getAttribute<int>("defaultActiveRole");
                var defaultActiveRole = EEmployeeWorkType.None;

                // 0 to 4 map to None, Farmer, Restocker, Cashier and Builder, so 4 gives Builder;
                // any other number, such as 7, leaves None.
                switch (defaultActiveRoleInt)
                {
                    case 0:
                        defaultActiveRole = EEmployeeWorkType.None; 
                        break;
                    case 1:
                        defaultActiveRole = EEmployeeWorkType.Farmer;
                        break;
                    case 2:
                        defaultActiveRole = EEmployeeWorkType.Restocker;
                        break;
                    case 3:
                        defaultActiveRole = EEmployeeWorkType.Cashier;
                        break;
                    case 4:
                        defaultActiveRole = EEmployeeWorkType.Builder;
                        break;
                }   
                
                return defaultActiveRole;
            }
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getDefaultActiveRole() : EEmployeeWorkType.None;
        }

        /// <summary>
        /// Tier has no TSV column here, and unknown ids default to Rookie.
        /// </summary>
        public EEmployeeTier getTierEmployee(int _idEmployee)
        {
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getTier() : EEmployeeTier.Rookie;
        }

        /// <summary>
        /// Reads hireCost from the TSV row, else from the asset, else returns 0.
        /// </summary>
        public int getHireCost(int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                return tsvPersistentData.getAttribute<int>("hireCost");
            }
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getHireCost() : 0;
        }

        /// <summary>
        /// Reads contractDays from the TSV, then the asset, then returns 0.
        /// </summary>
        public int getContractDays(int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                return tsvPersistentData.getAttribute<int>("contractDays");
            }
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getContractDays() : 0;
        }

        public Sprite getImage(int _idEmployee)
        {
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getImage() : null;
        }

        /// <summary>
        /// Walks every asset and collects the non-null prefabs in list order. Assets without a
        /// prefab are skipped, so positions in the result need not match positions in the asset
        /// list.
        /// </summary>
        public List<GameObject> getPrefabs()
        {
            var employeePersistents = getPersistentList();
            List<GameObject> prefabs = new List<GameObject>();
            foreach (var employeePersistent in employeePersistents)
            {
                if (employeePersistent.getPrefab() != null)
                {
                    prefabs.Add(employeePersistent.getPrefab());
                }
            }

            return prefabs;
        }

        public GameObject getPrefab(int _idEmployee)
        {
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getPrefab() : null;
        }

        /// <summary>
        /// An unknown id counts as not locked.
        /// </summary>
        public bool isLocked(int _idEmployee)
        {
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null && persistent.isLocked();
        }

        /// <summary>
        /// TSV first. An asset-only entry uses its own field, which starts at 1 on new assets; an
        /// unknown id gives 0.
        /// </summary>
        public int getRequiredChapterToUnlock(int _idEmployee)
        {
            var tsvPersistentData = getPersistentDataFromTSV(_idEmployee);
            if (tsvPersistentData != null)
            {
                return tsvPersistentData.getAttribute<int>("requiredChapterToUnlock");
            }
            var persistent = getPersistentWithId(_idEmployee);
            return persistent != null ? persistent.getRequiredChapterToUnlock() : 0;
        }

        /// <summary>
        /// Read from the asset only; an unknown id gets the order returned by
        /// EEmployeeFarmerStatsExtensions.getDefaultPrioritize for None.
        /// </summary>
        public List<EEmployeeFarmerStats> getFarmerPriorities(int _persistentId)
        {
            var persistent = getPersistentWithId(_persistentId);
            return persistent != null ? persistent.getFarmerPriorities() : EEmployeeFarmerStatsExtensions.getDefaultPrioritize(EEmployeeFarmerStats.None);
        }
    }
}
