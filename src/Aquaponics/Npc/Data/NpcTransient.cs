/*
 * Keeps one NPC's saved state in string-keyed attributes and relations. It holds the NPC's state,
 * its shopping target, the racks it visited against a cap, the goods it bought, its equipment, and
 * its position and rotation. Setup registers the attribute keys for multiplayer and gives a new
 * record the None state. Shopping and rack limits are computed from these stored values on every
 * call.
 */
using Aquaponics.Character;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Aquaponics.Npc.Data
{
    public class NpcTransient : Transient<NpcTransient>, INpcTransient
    {
        private const string STATE = "state";
        private const string SHOPPING_PLAN_COUNT = "shopping_plan_count";
        private const string LIST_BUYED_SHOP_ITEMS = "list_buyed_shop_items";
        private const string EQUIPMENT = "equipment";
        private const string POSITION = "position";
        private const string ROTATION = "rotation";
        private const string VISIT_RACK_COUNT = "visit_rack_count";
        private const string MAX_VISIT_RACK_COUNT = "max_visit_rack_count";

        public override bool saveRelations => true;

        protected override void setup()
        {
            base.setup();

            // Equipment is a relation, so its key is not in this attribute list.
            setMultiplayerAttributeKeys(new List<string> { STATE, SHOPPING_PLAN_COUNT, LIST_BUYED_SHOP_ITEMS, POSITION, ROTATION, VISIT_RACK_COUNT, MAX_VISIT_RACK_COUNT });

            // Only fills the state when it is missing, so a record that already has a state keeps
            // it.
            if (!hasAttribute(STATE))
            {
                setNpcState(ENpcState.None);
            }
        }

        // state
        public void setNpcState(ENpcState _state)
        {
            setAttribute(STATE, _state);
        }

        public ENpcState getNpcState()
        {
            return getAttribute<ENpcState>(STATE);
        }

        // shopping plan count
        public void setShoppingPlanCount(int _count)
        {
            setAttribute(SHOPPING_PLAN_COUNT, _count);
        }

        public int getShoppingPlanCount()
        {
            return getAttribute<int>(SHOPPING_PLAN_COUNT);
        }

        // max visit rack count
        public void setMaxVisitRackCount(int _count)
        {
            setAttribute(MAX_VISIT_RACK_COUNT, _count);
        }

        private int getMaxVisitRackCount()
        {
            return getAttribute<int>(MAX_VISIT_RACK_COUNT);
        }

        /// <summary>
        /// True once the visits reach the cap. With a cap of 5, a fifth visit makes this true.
        /// </summary>
        public bool isVisitRackMax()
        {
            return getVisitRackCount() >= getMaxVisitRackCount();
        }

        // visit rack count
        public void addVisitRackCount(int _count)
        {
            // Read-modify-write: adding 2 to a stored 3 stores 5. A negative count lowers it.
            int currentCount = getVisitRackCount();
            int newCount = currentCount + _count;
            setAttribute(VISIT_RACK_COUNT, newCount);
        }

        private int getVisitRackCount()
        {
            return getAttribute<int>(VISIT_RACK_COUNT);
        }

        // list buyed shop items
        public void addBuyShopItem(ICommoditySellTransient _item)
        {
            appendListRelation(LIST_BUYED_SHOP_ITEMS, _item);
        }

        public void removeBuyShopItem(ICommoditySellTransient _item)
        {
            removeTransientInListRelation(LIST_BUYED_SHOP_ITEMS, _item);
        }

        public List<ICommoditySellTransient> getBuyedShopItems()
        {
            List<ITransient> buyedShopItems = getListRelation(LIST_BUYED_SHOP_ITEMS);
            List<ICommoditySellTransient> buyedCommodities = new();
            foreach (ITransient buyedShopItem in buyedShopItems)
            {
                // The 'as' cast adds a null entry for any related item that is not a commodity
                // sell record.
                buyedCommodities.Add(buyedShopItem as ICommoditySellTransient);
            }

            return buyedCommodities;
        }

        public bool isShoppingMax()
        {
            int targetShoppingCount = getShoppingPlanCount();
            List<ITransient> buyedShopping = getListRelation(LIST_BUYED_SHOP_ITEMS);
            // Counts distinct persistent ids, not entries. Bought items with persistent ids 4, 4
            // and 7 count as 2, so a plan of 3 is not yet met.
            int buyedCount = buyedShopping.GroupBy(_item => _item.getPersistentId()).Count();
            return buyedCount >= targetShoppingCount;
        }

        // equipment
        public void setEquipment(IEquipmentTransient _equipment)
        {
            if (_equipment == null)
            {
                // Null clears the relation instead of storing an empty one.
                removeRelation(EQUIPMENT);
                return;
            }

            setRelation(EQUIPMENT, _equipment);
        }

        public IEquipmentTransient getEquipment()
        {
            ITransient equipmentTransient = getRelation(EQUIPMENT);
            if (equipmentTransient != null)
            {
                // A direct cast, so a related item of another type throws here instead of
                // returning null.
                return (IEquipmentTransient)equipmentTransient;
            }

            return null;
        }

        // position
        public void setPosition(Vector3 _position)
        {
            setAttribute(POSITION, _position);
        }

        public Vector3 getPosition()
        {
            return getAttribute<Vector3>(POSITION);
        }

        // rotation
        public void setRotation(Quaternion _rotation)
        {
            setAttribute(ROTATION, _rotation);
        }

        public Quaternion getRotation()
        {
            return getAttribute<Quaternion>(ROTATION);
        }
    }
}
