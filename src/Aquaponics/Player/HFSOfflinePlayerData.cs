/*
 * Stores one player's persisted attributes on top of the base player data attribute store: money,
 * per-commodity last selling prices, the store and store-sign open flags, and per-employee
 * priority settings. Simple values are read and written straight through getAttribute and
 * setAttribute. The two employee priority maps live in in-memory dictionaries instead.
 * mutateDataAfterLoad rebuilds those dictionaries from their JObject attributes, and toJson and
 * toMultiplayerJson write them back into those attributes just before the base serializer runs.
 * setup seeds empty JObjects for the map-like attributes and registers the keys used for
 * multiplayer.
 */
using System.Collections.Generic;
using Assets.Quantum.Utils;
using Hydroponic.EmployeeSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Aquaponics.Player
{
    public class HFSOfflinePlayerData : BasePlayerData<HFSOfflinePlayerData>, IHFSOfflinePlayerData
    {
        /// <summary>
        /// Returning false means save and load are not skipped when this instance connects as a
        /// client.
        /// </summary>
        public override bool skipSaveLoadIfConnectAsClient => false;

        protected override void setup()
        {
            base.setup();

            // Each default is written only when the key is missing, so values that were already
            // loaded are kept. Later code reads these attributes back as JObjects.
            if (!hasAttribute(PlayerDataKey.LAST_SELLING_PRICES))
                setAttribute(PlayerDataKey.LAST_SELLING_PRICES, new JObject());

            if (!hasAttribute(PlayerDataKey.EMPLOYEE_PRIORITIZE_STATS))
                setAttribute(PlayerDataKey.EMPLOYEE_PRIORITIZE_STATS, new JObject());

            if (!hasAttribute(PlayerDataKey.EMPLOYEE_ACTIVE_PRIORITIES))
                setAttribute(PlayerDataKey.EMPLOYEE_ACTIVE_PRIORITIES, new JObject());

            // Both employee priority keys are in this list. That is why toMultiplayerJson
            // refreshes those attributes from the dictionaries before serializing.
            var attributeKeys = new List<string>
            {
                PlayerDataKey.STEAM_ID,
                PlayerDataKey.STEAM_NAME,
                PlayerDataKey.PLAYER_NAME,
                PlayerDataKey.UUID,
                PlayerDataKey.MONEY,
                PlayerDataKey.LAST_SELLING_PRICES,
                PlayerDataKey.IS_STORE_OPEN,
                PlayerDataKey.IS_STORE_SIGN_OPEN,
                PlayerDataKey.EMPLOYEE_PRIORITIZE_STATS,
                PlayerDataKey.EMPLOYEE_ACTIVE_PRIORITIES,
            };
            setMultiplayerAttributeKeys(attributeKeys);
        }

        /// <summary>
        /// After the base load, the loaders run on the loaded instance passed in, not on this one.
        /// The loaded instance's dictionaries are therefore rebuilt from its own attributes.
        /// </summary>
        public override void mutateDataAfterLoad(ITransient _transient, JObject _data)
        {
            base.mutateDataAfterLoad(_transient, _data);

            // A direct cast throws InvalidCastException for an object of another type instead of
            // yielding null, so the null check only guards against a null argument.
            HFSOfflinePlayerData offlinePlayer = (HFSOfflinePlayerData)_transient;
            if (offlinePlayer != null)
            {
                offlinePlayer.loadEmployeePrioritizeStats();
                offlinePlayer.loadEmployeeActivePriorities();
            }
        }

        /// <summary>
        /// Rebuilds the map from scratch. Each JSON key is an employee id string and each value is
        /// an array of ints; keys that don't parse as int are skipped. For example, {"7":[2,0]}
        /// gives id 7 with the stats whose ints are 2 and 0. Two keys that parse to the same id,
        /// such as "7" and "07", would make Add throw.
        /// </summary>
        void loadEmployeePrioritizeStats()
        {
            employeePrioritizeStats = new Dictionary<int, List<EEmployeeFarmerStats>>();

            JObject statsDict = getAttribute<JObject>("employee_prioritize_stats");
            foreach (var stat in statsDict)
            {
                if (int.TryParse(stat.Key, out int id))
                {
                    JArray prioritiesArray = (JArray)stat.Value;
                    List<EEmployeeFarmerStats> prioritiesList = new List<EEmployeeFarmerStats>();

                    foreach (JToken priorityToken in prioritiesArray)
                    {
                        // None is passed as the default to EnumUtil.fromInt, and each token adds
                        // exactly one entry, so the list keeps the array's length.
                        EEmployeeFarmerStats priority = EnumUtil.fromInt<EEmployeeFarmerStats>(priorityToken.ToObject<int>(), EEmployeeFarmerStats.None);
                        prioritiesList.Add(priority);
                    }

                    employeePrioritizeStats.Add(id, prioritiesList);
                }
            }
        }

        /// <summary>
        /// Same parsing as the stats loader, but each array element is read as a bool. Both maps
        /// are keyed by the same employee id.
        /// </summary>
        void loadEmployeeActivePriorities()
        {
            employeeActivePriorities = new Dictionary<int, List<bool>>();

            JObject statsDict = getAttribute<JObject>("employee_active_priorities");
            foreach (var stat in statsDict)
            {
                if (int.TryParse(stat.Key, out int id))
                {
                    JArray prioritiesArray = (JArray)stat.Value;
                    List<bool> prioritiesList = new List<bool>();

                    foreach (JToken priorityToken in prioritiesArray)
                    {
                        bool priority = priorityToken.ToObject<bool>();
                        prioritiesList.Add(priority);
                    }

                    employeeActivePriorities.Add(id, prioritiesList);
                }
            }
        }

        public void setMoney(int _money)
        {
            setAttribute("money", _money);
        }

        public int getMoney()
        {
            return getAttribute<int>("money");
        }
        
        /// <summary>
        /// Read-modify-write: fetches the price object, sets the entry keyed by the id's string
        /// form, then stores the object back. For example, id 12 with price 300 sets key "12" to
        /// 300 and replaces any earlier price.
        /// </summary>
        public void setLastSellingPrice(int _commodityPersistentId, int _price)
        {
            JObject prices = getAttribute<JObject>("last_selling_price");
            prices[_commodityPersistentId.ToString()] = _price;
            setAttribute("last_selling_price", prices);
        }

        /// <summary>
        /// Returns -1 when the commodity has no entry, so callers can tell a missing price from a
        /// stored one. A stored 0 is returned as 0.
        /// </summary>
        public int getLastSellingPrice(int _commodityPersistentId)
        {
            JObject lastSellingPrices = getAttribute<JObject>("last_selling_price");
 
            if (lastSellingPrices.TryGetValue(_commodityPersistentId.ToString(), out var attributeValue))
            {
                return attributeValue.ToObject<int>();
            }

            return -1;
        }

        public bool isStoreOpen()
        {
            return getAttribute<bool>("is_store_open");
        }

        public void setStoreOpen(bool _open)
        {
            setAttribute("is_store_open", _open);
        }

        public bool isStoreSignOpen()
        {
            return getAttribute<bool>("is_store_sign_open");
        }

        public void setStoreSignOpen(bool _open)
        {
            setAttribute("is_store_sign_open", _open);
        }

        /// <summary>
        /// These dictionaries hold the employee priorities between load and save. They reach the
        /// JObject attributes only when toJson or toMultiplayerJson runs.
        /// </summary>
        Dictionary<int, List<EEmployeeFarmerStats>> employeePrioritizeStats = new Dictionary<int, List<EEmployeeFarmerStats>>();
        Dictionary<int, List<bool>> employeeActivePriorities = new Dictionary<int, List<bool>>();

        /// <summary>
        /// Stores the caller's list references and replaces any earlier entry for the employee.
        /// Later changes to those lists show up in what gets serialized.
        /// </summary>
        public void setEmployeePrioritizeStats(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities)
        {
            employeePrioritizeStats[_employeePersistentId] = _employeePrioritizeStats;
            employeeActivePriorities[_employeePersistentId] = _activePriorities;
        }

        /// <summary>
        /// An employee without an entry gets None.getDefaultPrioritize(). That default is not
        /// stored in the map.
        /// </summary>
        public List<EEmployeeFarmerStats> getEmployeePrioritizeStats(int _employeePersistentId)
        {
            if(employeePrioritizeStats.ContainsKey(_employeePersistentId))
            {
                return employeePrioritizeStats[_employeePersistentId];
            }

            return EEmployeeFarmerStats.None.getDefaultPrioritize();
        }

        /// <summary>
        /// An unknown employee gets a new list of three true flags on each call. It is not added to
        /// the map.
        /// </summary>
        public List<bool> getEmployeeActivePriorities(int _employeePersistentId)
        {
            if (employeeActivePriorities.TryGetValue(_employeePersistentId, out List<bool> priorities))
            {
                return priorities;
            }

            return new List<bool>() { true, true, true };
        }

        /// <summary>
        /// The dictionaries are written into their attributes first so base.toJson serializes
        /// current values. Calling the base first would save the priorities as they were at the
        /// last refresh.
        /// </summary>
        public override JObject toJson()
        {
            JObject employeePriorityStatJson = getEmployeePrioritizeStatsJson();

            setAttribute(PlayerDataKey.EMPLOYEE_PRIORITIZE_STATS, employeePriorityStatJson);

            JObject prioritiesJson = getEmployeeActivePrioritiesJson();

            setAttribute(PlayerDataKey.EMPLOYEE_ACTIVE_PRIORITIES, prioritiesJson);
            return base.toJson();
        }

        /// <summary>
        /// Same refresh as toJson, so the multiplayer snapshot carries current employee priorities.
        /// </summary>
        public override JObject toMultiplayerJson()
        {
            JObject employeePriorityStatJson = getEmployeePrioritizeStatsJson();

            setAttribute(PlayerDataKey.EMPLOYEE_PRIORITIZE_STATS, employeePriorityStatJson);

            JObject prioritiesJson = getEmployeeActivePrioritiesJson();

            setAttribute(PlayerDataKey.EMPLOYEE_ACTIVE_PRIORITIES, prioritiesJson);

            return base.toMultiplayerJson();
        }

        /// <summary>
        /// Converts each entry to an id-string key with an array of the enum's int values. For
        /// example, id 7 with stats whose ints are 2 and 0 becomes {"7":[2,0]}, the shape
        /// loadEmployeePrioritizeStats reads back.
        /// </summary>
        JObject getEmployeePrioritizeStatsJson()
        {
            JObject statsJson = new JObject();

            foreach (var stat in employeePrioritizeStats)
            {
                string key = stat.Key.ToString();
                JArray priorities = new JArray();

                foreach (var priority in stat.Value)
                {
                    int priorityInt = (int)priority;
                    priorities.Add(priorityInt);
                }

                statsJson.Add(key, priorities);
            }

            return statsJson;
        }


        /// <summary>
        /// Mirror of the stats serializer for the bool flags. For example, id 7 with
        /// [true,false,true] becomes {"7":[true,false,true]}.
        /// </summary>
        JObject getEmployeeActivePrioritiesJson()
        {
            JObject statsJson = new JObject();

            foreach (var stat in employeeActivePriorities)
            {
                string key = stat.Key.ToString();
                JArray priorities = new JArray();

                foreach (var priority in stat.Value)
                {
                    priorities.Add(priority);
                }

                statsJson.Add(key, priorities);
            }

            return statsJson;
        }
    }

}
