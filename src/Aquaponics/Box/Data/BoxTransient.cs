/*
 * Serialized runtime state of one box, with its commodities held as sub-items. Attributes hold box
 * type, commodity type, id and quality, plus position and rotation. setup fills defaults for any
 * missing attribute and marks four keys for multiplayer sync. Before each save and after each
 * load, the commodity attributes are derived again from the first sub-item, so stored data matches
 * the box's contents at those points. A loaded box that is not a Container and has no sub-items is
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;

namespace Aquaponics.Box.Data
{
    public class BoxTransient : CarrierTransient<BoxTransient>
    {
        /// <summary>
        /// Opts into saving relations with this box, which the commodity sub-items rely on.
        /// </summary>
        public override bool saveRelations => true;
        
        public const string COMMODITY_TYPE = "commodityType";
        public const string COMMODITY_QUALITY_STATE = "commodity_quality_state";
        public const string COMMODITY_ID = "commodity_id";
        public const string POSITION = "position";
        public const string ROTATION = "rotation";
        private const string BOX_TYPE = "boxType";
        private const string KEY = "key";
        
        protected override void setup()
        {
            base.setup();
            // Only these four keys are marked for multiplayer; position, rotation and key are not
            // in the list.
            setMultiplayerAttributeKeys(new List<string>()
            {
                BOX_TYPE,
                COMMODITY_TYPE,
                COMMODITY_ID,
                COMMODITY_QUALITY_STATE
            });
            
            if (!hasAttribute(BOX_TYPE))
            {
                // -1 marks an unset box type; it is written as an int and read back through
                // getBoxType as EBoxType.
                setAttribute(BOX_TYPE, -1);
            }
            
            // A Mixed type is reset to None on setup; refreshCommodityTypeBySubItems only ever
            // produces the first sub-item's type or None.
            if (!hasAttribute(COMMODITY_TYPE) || getCommodityType() == ECommodityType.Mixed)
            {
                setCommodityType(ECommodityType.None);
            }

            if (!hasAttribute(COMMODITY_ID))
            {
                setCommodityId(-1);
            }

            if (!hasAttribute(COMMODITY_QUALITY_STATE))
            {
                setAttribute(COMMODITY_QUALITY_STATE, ECommodityQualityState.None);
            }
        }
        
        public override void mutateDataAfterLoad(ITransient _transient, JObject _data)
        {
            base.mutateDataAfterLoad(_transient, _data);
            
            BoxTransient boxTransient = (BoxTransient) _transient;
            // The direct cast throws for a wrong type, so this return happens only for a null
            // argument.
            if (boxTransient == null)
            {
                return;
            }

            boxTransient.refreshCommodityTypeBySubItems();
            // Empty non-container boxes are removed after loading, while Container boxes persist
            // even when empty.
            if (boxTransient.getBoxType() != EBoxType.Container && boxTransient.getSubItems().Count <= 0)
            {
                _transient.destroy(false);
            }
        }
        
        public override JObject toJson()
        {
            // Derives the commodity attributes again so the saved JSON matches the current
            // sub-items.
            refreshCommodityTypeBySubItems();
            return base.toJson();
        }

        /// <summary>
        /// Only the first sub-item is read: a box holding a fish and then a plant saves as fish,
        /// with that fish's id and quality. With no sub-items the values become -1, None and None.
        /// The cast throws if the first sub-item is not an ICommoditySellTransient.
        /// </summary>
        private void refreshCommodityTypeBySubItems()
        {
            int persistentId = -1;
            ECommodityQualityState qualityState = ECommodityQualityState.None;
            ECommodityType commodityType = ECommodityType.None; 
        
            List<ITransient> subItems = getSubItems();
            if (subItems.Count > 0)
            {
                ICommoditySellTransient firstSubItem = (ICommoditySellTransient) subItems.FirstOrDefault();
                if (firstSubItem != null)
                {
                    persistentId = firstSubItem.getPersistentId();
                    commodityType = firstSubItem.getType();
                    qualityState = firstSubItem.getCommodityQualityState();
                }
            }
            
            setCommodityId(persistentId);
            setCommodityType(commodityType);
            setCarryingQualityState(qualityState);
        }

        public void setCommodityType(ECommodityType _commodityType)
        {
            setAttribute(COMMODITY_TYPE, _commodityType);
        }

        public ECommodityType getCommodityType()
        {
            return getAttribute<ECommodityType>(COMMODITY_TYPE);
        }
        
        public void setCommodityId(int _persistentId)
        {
            setAttribute(COMMODITY_ID, _persistentId);
        }

        public int getCommodityId()
        {
            return getAttribute<int>(COMMODITY_ID);
        }

        public void setPosition(Vector3 _position)
        {
            setAttribute(POSITION, _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>(POSITION);
        }

        public void setRotation(Quaternion _rotation)
        {
            setAttribute(ROTATION, _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>(ROTATION);
        }
        
        public EBoxType getBoxType()
        {
            return getAttribute<EBoxType>(BOX_TYPE);
        }
        
        public void setCarryingQualityState(ECommodityQualityState _qualityState)
        {
            setAttribute(COMMODITY_QUALITY_STATE, _qualityState);
        }
        
        public ECommodityQualityState getCarryingQualityState()
        {
            return getAttribute<ECommodityQualityState>(COMMODITY_QUALITY_STATE);
        }

        public bool isCarryingSpecial()
        {
            return getCarryingQualityState() == ECommodityQualityState.Special;
        }

        /// <summary>
        /// setup gives KEY no default, unlike the other attributes.
        /// </summary>
        public string getKey()
        {
            return getAttribute<string>(KEY);
        }
    }
}
