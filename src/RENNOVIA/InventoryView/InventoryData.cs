/*
 * Holds one item's id, display name, icon and price, fixed in the constructor and read back
 * through the IInventoryData getters; the class exposes no setters.
 */
using UnityEngine;

namespace RENNOVIA.InventoryView
{
    // Value only
    public class InventoryData : IInventoryData
    {
        readonly int idItem;
        readonly string displayName;
        Sprite icon;
        int price;

        public InventoryData(int _idItem, string _displayName, Sprite _icon, int _price)
        {
            idItem = _idItem;
            displayName = _displayName;
            icon = _icon;
            price = _price;
        }

        public int getIdItem()
        {
            return idItem;
        }

        public Sprite getIcon()
        {
            return icon;
        }

        public string getDisplayName()
        {
            return displayName;
        }
        /// <summary>
        /// Reports a count of zero for every instance, because no count is stored here.
        /// </summary>
        public int getItemCount()
        {
            return 0;
        }
        public int getItemPrice()
        {
            return price;
        }
    }
}
