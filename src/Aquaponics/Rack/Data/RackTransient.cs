/*
 * Saved, networked record for one rack. It holds the commodity type, id, quality state, customer
 * id, position, rotation and outline flag as attributes. setup fills in defaults only for missing
 * attributes, so loaded values survive. Before saved data is loaded, mutateDataBeforeLoad fills a
 * missing position or rotation from DefaultRackPositionRegistry, keyed by the rack's id. Special
 * quality is read from the quality state rather than stored as a separate flag.
 */
using System.Collections.Generic;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Quantum.Core.Common;
using Aquaponics.Commodity;

namespace Aquaponics.Rack.Data
{
    public class RackTransient : CarrierTransient<RackTransient>
    {
        public const string COMMODITY_TYPE = "commodityType";
        public const string COMMODITY_ID   = "commodity_id";
        public const string COMMODITY_QUALITY_STATE = "commodity_quality_state";
        public const string CUSTOMER_ID    = "customer_id";

        public const string POSITION = "position";
        public const string ROTATION = "rotation";
        public const string ALWAYS_SHOW_OUTLINE = "always_show_outline";
        
        public const string ID = "id";
        public override bool saveRelations => true;


        protected override void setup()
        {
            base.setup();
            
            // CUSTOMER_ID is not in this list, unlike the other commodity and placement
            // attributes.
            setMultiplayerAttributeKeys(new List<string>()
            {
                COMMODITY_TYPE,
                COMMODITY_ID,
                COMMODITY_QUALITY_STATE,
                POSITION,
                ROTATION,
                ALWAYS_SHOW_OUTLINE
            });

            // Each default is written only when the attribute is absent. For example, a loaded
            // COMMODITY_ID of 7 stays 7, while a new rack gets -1.
            if (!hasAttribute(COMMODITY_TYPE))
            {
                setAttribute(COMMODITY_TYPE, ECommodityType.None);
            }

            if (!hasAttribute(COMMODITY_ID))
            {
                setAttribute(COMMODITY_ID, -1);
            }
            
            if (!hasAttribute(CUSTOMER_ID))
            {
                setAttribute(CUSTOMER_ID, -1);
            }
            
            if (!hasAttribute(COMMODITY_QUALITY_STATE))
            {
                setAttribute(COMMODITY_QUALITY_STATE, ECommodityQualityState.None);
            }
            
            if (!hasAttribute(ALWAYS_SHOW_OUTLINE))
            {
                setAlwaysShowOutline(false);
            }
        }

        /// <summary>
        /// Data without an id is handed to the base unchanged. With an id, a missing position or
        /// rotation is looked up for that id, and if the registry returns null the entry stays
        /// missing. Values already present in the data are not replaced.
        /// </summary>
        public override JObject mutateDataBeforeLoad(JObject _data)
        {
            int? id = _data[ID]?.ToObject<int>();
            if (id == null)
            {
                return base.mutateDataBeforeLoad(_data);
            }
            
            Vector3? position = _data[POSITION]?.ToObject<Vector3>();
            if (position == null)
            {
                Vector3? def = Singleton<DefaultRackPositionRegistry>.getInstance().getRackPosition(id.Value);
                if (def != null)
                {
                    // JToken.FromObject serializes the registry's value into the data, so the base
                    // load reads it like a saved position.
                    _data[POSITION] = JToken.FromObject(def);
                }
            }
            
            Quaternion? rot = _data[ROTATION]?.ToObject<Quaternion>();
            if (rot == null)
            {
                Quaternion? def = Singleton<DefaultRackPositionRegistry>.getInstance().getRackRotation(id.Value);
                if (def != null)
                {
                    _data[ROTATION] = JToken.FromObject(def);
                }
            }

            return base.mutateDataBeforeLoad(_data);
        }
        
        /// <summary>
        /// No setter for the type is declared here; within this class, only setup's default writes
        /// it.
        /// </summary>
        public ECommodityType getCommodityType()
        {
            return getAttribute<ECommodityType>(COMMODITY_TYPE);
        }

        public void setCommodityId(int _id)
        {
            setAttribute(COMMODITY_ID, _id);
        }
        
        public int getCommodityId()
        {
            return getAttribute<int>(COMMODITY_ID);
        }

        public void setCustomerId(int _id)
        {
            setAttribute(CUSTOMER_ID, _id);
        }
        
        public int getCustomerId()
        {
            return getAttribute<int>(CUSTOMER_ID);
        }
        
        public void setCommodityQualityState(ECommodityQualityState _state)
        {
            setAttribute(COMMODITY_QUALITY_STATE, _state);
        }
        
        public ECommodityQualityState getCommodityQualityState()
        {
            return getAttribute<ECommodityQualityState>(COMMODITY_QUALITY_STATE);
        }

        /// <summary>
        /// True only for the Special state; None and every other state count as not special.
        /// </summary>
        public bool isCommoditySpecial()
        {
            return getCommodityQualityState() == ECommodityQualityState.Special;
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

        public bool isAlwaysShowOutline()
        {
            return getAttribute<bool>(ALWAYS_SHOW_OUTLINE);
        }

        public void setAlwaysShowOutline(bool _alwaysShowOutline)
        {
            setAttribute(ALWAYS_SHOW_OUTLINE, _alwaysShowOutline);
        }
    }
}
