/*
 * Holds the runtime state of one growing commodity. Values are cached in private fields whose
 * sentinel values mean "not read yet", and getters lazily pull from attributes on first access.
 * The growth, health, sick and slot setters change only the field, so their attributes go stale
 * until toJson or toMultiplayerJson runs updateAttributes to copy the fields back. setup seeds
 * defaults for growth, slot and quality, and registers those three keys for multiplayer sync.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using System;
using UnityEngine;

namespace Aquaponics.Commodity
{
    public class CommodityTransient : Transient<CommodityTransient>,
        ICommodityTransient
    {
        /// <summary>
        /// -1 marks a float as unread. Setting a field to any value within 0.001 of -1 makes the
        /// next get reload it from attributes.
        /// </summary>
        private float growthPercent = -1f;
        private float growthRate = -1f;
        
        private float health = -1f;
        /// <summary>
        /// Null marks the sick flag as unread.
        /// </summary>
        private bool? sick;

        private float minHarvestPercent = -1f;
        /// <summary>
        /// The sentinel is -2 because setup writes -1 as the default slot_id. That keeps -1 a real
        /// value that can be cached.
        /// </summary>
        private int slotId = -2;
        
        private int persistentId = -1;
        private int id = -1;
        /// <summary>
        /// While state equals Regular, getQualityState rereads the attribute on every call, so
        /// Regular is never treated as cached.
        /// </summary>
        private ECommodityQualityState state;
        /// <summary>
        /// Likewise, None triggers a reread of the commodityType attribute on each call.
        /// </summary>
        private ECommodityType commodityType;

        public override bool skipSaveLoad => true;

        protected override void setup()
        {
            base.setup();

            // Defaults are written only when the attribute is absent, so incoming data keeps its
            // values.
            if (!hasAttribute("growth_percent"))
            {
                setAttribute("growth_percent", 0f);
            }

            if (!hasAttribute("slot_id"))
            {
                setAttribute("slot_id", -1);
            }
            
            if (!hasAttribute("quality_state"))
            {
                setAttribute("quality_state", ECommodityQualityState.Regular);
            }

            setMultiplayerAttributeKeys(new System.Collections.Generic.List<string>()
            {
                "growth_percent",
                "slot_id",
                "quality_state"
            }
            );
        }

        /// <summary>
        /// Most setters only touch the cached fields, so they are copied back into attributes before any
        /// serialization.
        /// </summary>
        public override JObject toJson()
        {
            updateAttributes();
            return base.toJson();
        }

        private void updateAttributes()
        {
            // health and is_sick are not seeded in setup. They first appear as attributes here, at
            // serialization time.
            setAttribute("growth_percent", getGrowthPercent());
            setAttribute("health", getHealth());
            setAttribute("is_sick", isSick());
            setAttribute("quality_state", getQualityState());
            setAttribute("slot_id", getSlotId());
        }

        public override JObject toMultiplayerJson()
        {
            updateAttributes();
            return base.toMultiplayerJson();
        }

        public void setGrowthPercent(float _growthPercent)
        {
            growthPercent = _growthPercent;
        }

        public float getGrowthPercent()
        {
            // A tolerance comparison is used because exact equality on floats is unreliable.
            if (Math.Abs(growthPercent - -1f) < 0.001)
            {
                growthPercent = getAttribute<float>("growth_percent");
            }

            return growthPercent;
        }

        public float getGrowthRate()
        {
            // growthRate, minHarvestPercent and commodityType are read from camelCase keys. They
            // have no setters here and are not written back by updateAttributes.
            if (Math.Abs(growthRate - -1f) < 0.001f)
            {
                growthRate = getAttribute<float>("growthRate");
            }

            return growthRate;
        }

        public void setHealth(float _health)
        {
            health = _health;
        }

        public float getHealth()
        {
            if (Math.Abs(health - -1f) < 0.001)
            {
                health = getAttribute<float>("health");
            }
            return health;
        }
        
        public void setSick(bool _sick)
        {
            sick = _sick;
        }

        public bool isSick()
        {
            if (!sick.HasValue)
            {
                sick = getAttribute<bool>("is_sick");
            }

            return sick.Value;
        }
        
        public void setQualityState(ECommodityQualityState _qualityState)
        {
            state = _qualityState;
            // Unlike the other setters, this one writes the attribute immediately, so a later read
            // of Regular through the attribute stays consistent.
            setAttribute("quality_state", _qualityState);
        }

        public ECommodityQualityState getQualityState()
        {
            if (state == ECommodityQualityState.Regular)
            {
                state = getAttribute<ECommodityQualityState>("quality_state");
            }
            return state;
        }
        
        public bool isSpecial()
        {
            return getQualityState() == ECommodityQualityState.Special;
        }

        public bool isReadyToHarvest()
        {
            var growthPercent = getGrowthPercent();
            var minHarvestPercent = getMinHarvestPercent();

            // Reaching the minimum counts as ready. For example, a growth of 0.5 against a minimum
            // of 0.5 returns true.
            return (growthPercent >= minHarvestPercent);
        }

        public float getMinHarvestPercent()
        {
            if (Math.Abs(minHarvestPercent - -1f) < 0.001)
            {
                minHarvestPercent = getAttribute<float>("minHarvestPercent");
            }

            return minHarvestPercent;
        }

        public ECommodityType getCommodityType()
        {
            if (commodityType == ECommodityType.None)
            {
                commodityType = getAttribute<ECommodityType>("commodityType");
            }
            return commodityType;
        }

        public void setSlotId(int _slotId)
        {
            slotId = _slotId;
        }

        public int getSlotId()
        {
            if (slotId == -2)
            {
                // The first read caches the stored slot, including the -1 default, so later calls
                // skip the attribute lookup.
                slotId = getAttribute<int>("slot_id");
            }

            return slotId;
        }

        public override int getPersistentId()
        {
            // The base id is cached after the first call. If the base itself returns -1, it is
            // asked again on each call.
            if (persistentId == -1)
            {
                persistentId = base.getPersistentId();
            }

            return persistentId;
        }

        public override int getId()
        {
            if (id == -1)
            {
                id = base.getId();
            }

            return id;
        }
    }
}
