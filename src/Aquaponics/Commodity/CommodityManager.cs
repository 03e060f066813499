/*
 * Holds shared commodity tuning constants and a scene-persistent manager that tracks which
 * commodities are unlocked. On start the manager resolves commodity ids from text keys in its
 * database and unlocks them: two in every build and five more only when the build is not the demo
 * version. isLocked checks the in-memory unlock map first and falls back to the database's own
 * locked flag for ids the map does not contain. getCommodityName passes the database name through
 * translation before returning it.
 */
using System.Collections.Generic;
using Quantum.Core.Common;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;

namespace Aquaponics.Commodity
{
    public static class CommodityConstants
    {
        public const int MAX_COMMODITY_ID_FOR_DEMO = 2;
        public const float INIT_GROWTH_COMMODITY = 0.1f;
        public const float MAX_GROWTH_COMMODITY = 1f;
        public const float START_RANDOMIZE_SPECIAL_GROWTH_COMMODITY = 0.95f;
        public const float PERCENTAGE_ON_SPECIAL_GET = 5f;

        public const float MAX_HEALTH = 100f;
        public const float INIT_HEALTH_SICK = 30f;
        public const float SICK_THRESHOLD = 30f;
        public const float CRITICAL_HEALTH_THRESHOLD = 10f;

        public const float SPECIAL_THRESHOLD = 90f;

        /// <summary>
        /// These two are static fields rather than constants, so code can reassign them at runtime.
        /// </summary>
        public static int SPECIAL_PRICE_MULTIPLIER = 2;
        public static string SPECIAL_MARK_NAME = " <sprite name=\"aqs_star\">";

        public const float PERCENTAGE_SICK_ON_INIT = 10f;
        public const string OUTLINE_CONFIG_NAME = "CommodityOutline";
        public const float DECREASE_NUTRIENT_PERCENTAGE_EFFECT = 0.1f;
    }

    public class CommodityManager : DDOLSingleton<CommodityManager>
    {
        /// <summary>
        /// Kept apart from the base singleton and filled either by the first instance to wake or,
        /// lazily, by a scene search in getInstance.
        /// </summary>
        private static CommodityManager __instance;
        
        [SerializeField] private DatabaseCommodity databaseCommodity;
        private readonly Dictionary<int, bool> unlockedCommodities = new();

        /// <summary>
        /// If no instance has woken yet, this falls back to Unity's FindObjectOfType, which returns
        /// null when no CommodityManager exists in the loaded scenes.
        /// </summary>
        public static CommodityManager getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<CommodityManager>();
            }

            return __instance;
        }
        
        /// <summary>
        /// The first instance to register wins, and later instances never replace it.
        /// </summary>
        private static void initSingleton(CommodityManager _instance)
        {
            if (__instance == null)
            {
                __instance = _instance;
            }
        }
        
        protected override void onAwake()
        {
            base.onAwake();
            initSingleton(this);
        }

        protected override void onStart()
        {
            base.onStart();
            // This runs in onStart rather than onAwake, after the singleton has been registered
            // and serialized fields such as databaseCommodity are populated.
            initUnlockCommodity();
        }

        private void initUnlockCommodity()
        {
            // Ids come from key lookups rather than fixed numbers, so each unlock depends on the
            // key existing in the database.
            int romaineLettuceId = databaseCommodity.getIdByKey("romaine-lettuce");
            int spinachId = databaseCommodity.getIdByKey("spinach");
            
            unlockCommodity(romaineLettuceId);
            unlockCommodity(spinachId);

            if (!Seed.Version.isDemoVersion())
            {
                int butterheadLettuceId = databaseCommodity.getIdByKey("butterhead-lettuce");
                int icebergLettuceId = databaseCommodity.getIdByKey("iceberg-lettuce");
                int oakLeftLettuceId = databaseCommodity.getIdByKey("oak-leaf-lettuce");
                
                int tilapiaId = databaseCommodity.getIdByKey("tilapia");
                int pangasiusId = databaseCommodity.getIdByKey("pangasius");
                
                unlockCommodity(butterheadLettuceId);
                unlockCommodity(icebergLettuceId);
                unlockCommodity(oakLeftLettuceId);
                
                unlockCommodity(tilapiaId);
                unlockCommodity(pangasiusId);
            }
        }

        public void unlockCommodity(int _commodityPersistentId)
        {
            // Indexer assignment makes repeated unlocks harmless. This class only ever stores
            // true.
            unlockedCommodities[_commodityPersistentId] = true;
        }

        public bool isLocked(int _commodityPersistentId)
        {
            // An entry in the map overrides the database flag, so any commodity unlocked here
            // reports unlocked even if its asset is marked locked.
            if (unlockedCommodities.TryGetValue(_commodityPersistentId, out var value))
            {
                return !value;
            }

            return databaseCommodity.isLocked(_commodityPersistentId);
        }

        public string getCommodityName(int _commodityPersistentId)
        {
            return databaseCommodity.getCommodityName(_commodityPersistentId).translate();
        }
    }
}
