/*
 * Holds one employee's authored data as a ScriptableObject asset: identity, role stats, farmer
 * sub-stats, costs, art and unlock rules, plus default farmer priorities. EmployeeDatabase reads
 * these through the getters. For name, stats, hire cost, contract days, default role and unlock
 * chapter it prefers a DatabaseEmployee.tsv row matched by key, so those fields matter only for
 * employees without a row.
 */
using Quantum.Core.Data.Persistent;
using System.Collections.Generic;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    [CreateAssetMenu(fileName = "EmployeeData", menuName = "Hydroponics/EmployeeData")]
    public class EmployeePersistent : ScriptableObjectPersistent
    {
        /// <summary>
        /// key links this asset to its TSV row and must equal that row's "key" column exactly, or
        /// every TSV value is ignored for this employee.
        /// </summary>
        [Header("Main Data Persistent -- Override by DatabaseEmployee.tsv")]
        [SerializeField] private string key;
        [SerializeField] private string employeeName;
        [SerializeField] private int statFarming;
        [SerializeField] private int statStocking;
        [SerializeField] private int statCashier;
        [SerializeField] private int statBuilder;
        [SerializeField] private int hireCost;
        [SerializeField] private int contractDays;
        [SerializeField] private string description;
        /// <summary>
        /// Serialized here as the enum, while the TSV stores the same role as an integer from 0 to
        /// 4.
        /// </summary>
        [SerializeField] private EEmployeeWorkType defaultActiveRole;
        /// <summary>
        /// Tier is always taken from the asset, never from the TSV.
        /// </summary>
        [SerializeField] private EEmployeeTier tier;
        
        // stat skills farmer only
        [Header("Stats Farmer")]
        [SerializeField] private int statHardWork;
        /// <summary>
        /// The four farmer sub-stats are returned by getStatFarmer and are used only when no TSV
        /// row overrides them.
        /// </summary>
        [SerializeField] private int statPlanting;
        [SerializeField] private int statMaintenance;
        [SerializeField] private int statHarvest;
        
        [Header("------")]

        [SerializeField] private Sprite image;
        [SerializeField] private GameObject prefab;
        /// <summary>
        /// Read only from the asset, through EmployeeDatabase.isLocked.
        /// </summary>
        [SerializeField] private bool locked;
        /// <summary>
        /// New assets start at chapter 1; this value is used only when the TSV has no row.
        /// </summary>
        [SerializeField] private int requiredChapterToUnlock = 1;

        #region Farmer Setting

        //prioritize
        [SerializeField] private List<EEmployeeFarmerStats> farmerPriorities = new List<EEmployeeFarmerStats>()
        {
            EEmployeeFarmerStats.Maintenance,
            EEmployeeFarmerStats.Planting,
            EEmployeeFarmerStats.Harvest,
        };

        /// <summary>
        /// farmerPriorities above starts as Maintenance, Planting, Harvest. These flags, all true
        /// by default, match it in count.
        /// </summary>
        [SerializeField] private List<bool> activePriorities = new List<bool>()
        {
            true,
            true,
            true
        };
        #endregion

        public Sprite getImage()
        {
            return image;
        }
        
        public GameObject getPrefab()
        {
            return prefab;
        }

        public string getName()
        {
            return employeeName;
        }

        public string getKey()
        {
            return key;
        }

        public EEmployeeWorkType getDefaultActiveRole()
        {
            return defaultActiveRole;
        }

        public EEmployeeTier getTier()
        {
            return tier;
        }

        /// <summary>
        /// Role None, or any role not listed, returns 0.
        /// </summary>
        public int getStat(EEmployeeWorkType _workType)
        {
            var stat = 0;
            switch (_workType)
            {
                case EEmployeeWorkType.Farmer:
                    stat = statFarming;
                    break;
                case EEmployeeWorkType.Restocker:
                    stat = statStocking;
                    break;
                case EEmployeeWorkType.Cashier:
                    stat = statCashier;
                    break;
                case EEmployeeWorkType.Builder:
                    stat = statBuilder;
                    break;
            }
            return stat;
        }
        
        /// <summary>
        /// Likewise returns 0 for None or any sub-stat not listed.
        /// </summary>
        public int getStatFarmer(EEmployeeFarmerStats _stat)
        {
            var stat = 0;
            switch (_stat)
            {
                case EEmployeeFarmerStats.HardWork:
                    stat = statHardWork;
                    break;
                case EEmployeeFarmerStats.Planting:
                    stat = statPlanting;
                    break;
                case EEmployeeFarmerStats.Maintenance:
                    stat = statMaintenance;
                    break;
                case EEmployeeFarmerStats.Harvest:
                    stat = statHarvest;
                    break;
            }
            return stat;
        }

        public int getHireCost()
        {
            return hireCost;
        }

        public int getContractDays()
        {
            return contractDays;
        }

        public string getDescription()
        {
            return description;
        }

        public bool isLocked()
        {
            return locked;
        }

        public int getRequiredChapterToUnlock()
        {
            return requiredChapterToUnlock;
        }

        /// <summary>
        /// Returns the serialized list itself, so a caller that changes it changes the asset's
        /// in-memory data.
        /// </summary>
        public List<EEmployeeFarmerStats> getFarmerPriorities()
        {
            return farmerPriorities;
        }
    }
}
