/*
 * A shopping-list entry that stores a commodity id and a checked flag as named attributes rather
 * than fields, reached through typed get and set pairs.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;

namespace Aquaponics.ShoppingList
{
    public class ShoppingPlan : Transient<ShoppingPlan>, IShoppingPlan
    {
        private const string COMMODITY_ID = "commodity_id";
        private const string IS_CHECKED = "is_checked";
        
        protected override void setup()
        {
            base.setup();

            // Registers both attribute keys as multiplayer attributes; these key strings must stay
            // identical to the ones the accessors below use.
            setMultiplayerAttributeKeys(
                new List<string>() { COMMODITY_ID, IS_CHECKED });
        }

        public void setCommodityId(int _commodityId)
        {
            setAttribute(COMMODITY_ID, _commodityId);
        }
        
        public int getCommodityId()
        {
            return getAttribute<int>(COMMODITY_ID);
        }
        
        public void setIsChecked(bool _isChecked)
        {
            setAttribute(IS_CHECKED, _isChecked);
        }
        
        public bool isChecked()
        {
            return getAttribute<bool>(IS_CHECKED);
        }
    }
}
