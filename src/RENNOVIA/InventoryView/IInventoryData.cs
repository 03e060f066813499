/*
 * One inventory entry for display: id, icon, name, count and price.
 */
using Quantum;
using UnityEngine;

namespace RENNOVIA.InventoryView
{
    public interface IInventoryData
    {
        public int getIdItem();

        public Sprite getIcon();

        public string getDisplayName();

        public int getItemCount();
        
        public int getItemPrice();
    }
}
