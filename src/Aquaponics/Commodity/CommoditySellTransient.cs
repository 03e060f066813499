/*
 * Represents a commodity being sold or harvested, as a record that save/load skips. It stores its
 * name, type, price bounds, chosen sell price, rotations, sell type and quality in attributes, and
 * registers all nine keys for multiplayer sync. setup writes a Harvest sell type and Regular
 * quality only when those attributes are absent, so values already present survive. getSellPrice
 * falls back to the low sell price when no positive price is stored, and isOverPrice compares that
 * effective price against the high sell price.
 */
using Newtonsoft.Json;
using Quantum.Core.Data.Transient;
using UnityEngine;
using Unity.Mathematics;
using System.Collections.Generic;

namespace Aquaponics.Commodity
{
    public class CommoditySellTransient : Transient<CommoditySellTransient>,
        ICommoditySellTransient
    {
        /// <summary>
        /// These strings are the attribute names used both for storage and for multiplayer sync.
        /// Changing one changes which stored value is read.
        /// </summary>
        private const string NAME = "commodityName";
        private const string TYPE = "commodityType";
        private const string LOW_SELL_PRICE = "lowSellPrice";
        private const string HIGH_SELL_PRICE = "highSellPrice";
        private const string RANDOM_ROTATION = "randomRotation";
        private const string SELL_PRICE = "sell_price";
        
        private const string CHILD_ROTATION = "child_rotation";
        
        private const string COMMODITY_SELL_TYPE = "commodity_sell_type";
        private const string COMMODITY_QUALITY_STATE = "commodity_quality_state";
        
        public override bool skipSaveLoad => true;

        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys(new List<string>()
            {
                NAME,
                TYPE,
                LOW_SELL_PRICE,
                HIGH_SELL_PRICE,
                RANDOM_ROTATION,
                SELL_PRICE,
                CHILD_ROTATION,
                COMMODITY_SELL_TYPE,
                COMMODITY_QUALITY_STATE
            });
            
            
            // Defaults are applied after the keys are registered, and only for missing attributes,
            // so values supplied before setup are not overwritten.
            if (!hasAttribute(COMMODITY_SELL_TYPE))
            {
                setCommoditySellType(ECommoditySellType.Harvest);
            }
            
            if (!hasAttribute(COMMODITY_QUALITY_STATE))
            {
                setCommodityQualityState(ECommodityQualityState.Regular);
            }
        }

        public string getName()
        {
            return getAttribute<string>(NAME);
        }
        
        public ECommodityType getType()
        {
            return getAttribute<ECommodityType>(TYPE);
        }
        
        public int getLowSellPrice()
        {
            return getAttribute<int>(LOW_SELL_PRICE);
        }
        
        public int getHighSellPrice()
        {
            return getAttribute<int>(HIGH_SELL_PRICE);
        }
        
        public void setSellPrice(int _sellPrice)
        {
            setAttribute(SELL_PRICE, _sellPrice);
        }

        public int getSellPrice()
        {
            // A stored price of zero or below counts as unset. For example, with a stored 0 and a
            // low price of 10, this returns 10.
            var price = getAttribute<int>(SELL_PRICE);
            if (price <= 0)
            {
                return getLowSellPrice();
            }
            return price;
        }

        public bool isOverPrice()
        {
            // For example, with low 10, high 20 and a stored 25, this is true. With nothing
            // stored, the price falls back to 10, which gives false.
            return getSellPrice() > getHighSellPrice();
        }
        
        public void setChildRotation(Quaternion childRotation)
        {
            setAttribute(CHILD_ROTATION, childRotation);
        }
        
        public Quaternion getChildRotation()
        {
            return getAttribute<Quaternion>(CHILD_ROTATION);
        }
        
        /// <summary>
        /// Per-axis flags read as a Unity.Mathematics bool3. This class has no setter for them.
        /// </summary>
        public bool3 getRandomRotationBool()
        {
            return getAttribute<bool3>(RANDOM_ROTATION);
        }

        public void setCommoditySellType(ECommoditySellType _sellType)
        {
            setAttribute(COMMODITY_SELL_TYPE, _sellType);
        }
        
        public ECommoditySellType getCommoditySellType()
        {
            return getAttribute<ECommoditySellType>(COMMODITY_SELL_TYPE);
        }
        
        public void setCommodityQualityState(ECommodityQualityState _qualityState)
        {
            setAttribute(COMMODITY_QUALITY_STATE, _qualityState);
        }
        
        public ECommodityQualityState getCommodityQualityState()
        {
            return getAttribute<ECommodityQualityState>(COMMODITY_QUALITY_STATE);
        }
        
        public bool isCommoditySpecial()
        {
            return getCommodityQualityState() == ECommodityQualityState.Special;
        }
    }
}
