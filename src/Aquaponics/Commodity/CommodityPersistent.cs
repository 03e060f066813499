/*
 * Describes one commodity type as an editor asset: prices, growth settings, lock state, visuals
 * and an ordered list of growth phases. Each phase lookup walks commodityPhases in list order and
 * picks the first phase whose growthPercentMax is strictly greater than the current growth,
 * falling back to the last phase once growth reaches or passes every maximum. The results only
 * make sense when the list is sorted ascending by growthPercentMax. With an empty phase list, the
 * lookups return phase 0, the base prefab and scale 1.
 */
using System;
using Quantum.Core.Common;
using Quantum.Core.Data.Persistent;
using Quantum.Utils;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace Aquaponics.Commodity
{
    [CreateAssetMenu(fileName = "CommodityData", menuName = "Hydroponics/CommodityData")]
    public class CommodityPersistent : ScriptableObjectPersistent
    {
        [Header("Overridden by DatabaseCommodity.tsv")]
        [SerializeField] private string key;
        [SerializeField] private string commodityName;
        [SerializeField] private int basePrice;
        [SerializeField] private int lowSellPrice;
        [SerializeField] private int highSellPrice;
        [SerializeField] private string description;
        [SerializeField] private float growthRate = 0.1f;
        [SerializeField] private float minHarvestPercent = 0.5f;
        [SerializeField] private bool locked = true;
        [SerializeField] private int requiredChapterToUnlock = 1;

        [Header("------")]
        [SerializeField] private Sprite icon;
        [SerializeField] private Sprite iconSeed;
        [SerializeField] private GameObject prefab;
        [SerializeField] private ECommodityType commodityType;

        [Header("Sell/Harvest")]
        [SerializeField] private GameObject prefabSell;

        [SerializeField] private bool3 randomRotation;
        
        [Header("Growth Process")]
        [SerializeField] private List<CommodityPhasePersistent> commodityPhases = new();

        public Sprite getIcon()
        {
            return icon;
        }

        public Sprite getIconSeed()
        {
            return iconSeed;
        }

        public GameObject getPrefab()
        {
            return prefab;
        }

        public string getCommodityName()
        {
            return commodityName;
        }

        public ECommodityType getCommodityType()
        {
            return commodityType;
        }

        public int getBasePrice()
        {
            return basePrice;
        }

        public string getDescription()
        {
            return description;
        }

        /// <summary>
        /// When no dedicated sell prefab is assigned, the growing prefab is reused for selling.
        /// </summary>
        public GameObject getSellPrefab()
        {
            if (prefabSell == null)
            {
                return prefab;
            }
            return prefabSell;
        }

        public int getLowSellPrice()
        {
            return lowSellPrice;
        }

        public int getHighSellPrice()
        {
            return highSellPrice;
        }

        public float getMaxGrowthOnPhase(int _phase)
        {
            // An out-of-range phase index returns 0 instead of throwing.
            if (_phase < 0 || _phase >= commodityPhases.Count)
            {
                return 0;
            }

            return commodityPhases[_phase].getGrowthPercentMax();
        }

        /// <summary>
        /// For example, with phase maxima 0.3, 0.7 and 1.0, a growth of 0.5 gives index 1. A growth
        /// of exactly 0.3 also gives 1 because the test is strict, and 1.0 matches no phase, so it
        /// returns the last index, 2.
        /// </summary>
        public int getCurrentGrowthPhase(float _growthPercent)
        {
            if (commodityPhases.Count <= 0)
            {
                return 0;
            }
            
            for (int i = 0; i < commodityPhases.Count; i++)
            {
                if (commodityPhases[i].getGrowthPercentMax() > _growthPercent)
                {
                    return i;
                }
            }

            return commodityPhases.Count - 1;
        }
        
        /// <summary>
        /// Uses the same first-phase-above-growth rule as getCurrentGrowthPhase, but returns that
        /// phase's prefab.
        /// </summary>
        public GameObject getCurrentPhasePrefab(float _growthPercent)
        {
            if (commodityPhases.Count <= 0)
            {
                return getPrefab();
            }
            
            foreach (var phase in commodityPhases)
            {
                if (phase.getGrowthPercentMax() > _growthPercent)
                {
                    return phase.getPrefab();
                }
            }

            return commodityPhases[commodityPhases.Count - 1].getPrefab();
        }

        public float getCurrentPhaseScale(float _growthPercent)
        {
            if (commodityPhases.Count <= 0)
            {
                return 1f;
            }

            // Holds the maximum of the last phase already passed, which becomes the lower bound of
            // the phase being interpolated. It starts at 0, so the first phase spans from zero
            // growth.
            var lastPhaseGrowthPercent = 0f;
            foreach (var phase in commodityPhases)
            {
                if (phase.getGrowthPercentMax() <= _growthPercent)
                {
                    lastPhaseGrowthPercent = phase.getGrowthPercentMax();
                    continue;
                }

                var scaleMin = phase.getScaleMin();
                var scaleMax = phase.getScaleMax();
                var growthPercentMax = phase.getGrowthPercentMax();

                // For example, with phases (max 0.5, scale 0.2 to 0.6) and (max 1.0, scale 0.6 to
                // 1.0), a growth of 0.75 skips the first phase and sets the lower bound to 0.5.
                // That gives t = (0.75 - 0.5) / (1.0 - 0.5) = 0.5, and the scale is 0.6 + 0.5 *
                // 0.4 = 0.8.
                var t = (_growthPercent - lastPhaseGrowthPercent) / (growthPercentMax - lastPhaseGrowthPercent);
                return scaleMin + t * (scaleMax - scaleMin);
            }

            // Growth at or beyond every phase maximum clamps to the final phase's full scale.
            return commodityPhases[commodityPhases.Count - 1].getScaleMax();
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

    /// <summary>
    /// One growth stage: the prefab shown during it, the scale range it covers, and
    /// growthPercentMax as the exclusive upper growth bound used by the lookups above.
    /// </summary>
    [Serializable]
    class CommodityPhasePersistent : SerializableObjectPersistent {
        [SerializeField] private GameObject prefab;
        [SerializeField] private float scaleMin = 0.1f;
        [SerializeField] private float scaleMax = 1f;
        [SerializeField] private float growthPercentMax = 1f;

        internal GameObject getPrefab()
        {
            return prefab;
        }

        internal float getScaleMin()
        {
            return scaleMin;
        }

        internal float getScaleMax()
        {
            return scaleMax;
        }

        internal float getGrowthPercentMax()
        {
            return growthPercentMax;
        }

        /// <summary>
        /// This interpolates from zero growth up to this phase's own maximum, not from the previous
        /// phase's maximum. For example, with a max of 0.5 and a scale of 0.1 to 1, a growth of
        /// 0.25 gives 0.1 + 0.5 * 0.9 = 0.55.
        /// </summary>
        internal float getCurrentScale(float _growthPercent)
        {
            if (_growthPercent >= growthPercentMax)
            {
                return scaleMax;
            }

            return scaleMin + (_growthPercent / growthPercentMax) * (scaleMax - scaleMin);
        }
    }
}
