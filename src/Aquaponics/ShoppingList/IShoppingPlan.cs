/*
 * One shopping list entry as transient data: a commodity id and whether it is checked off.
 */
using Quantum.Core.Data.Transient;

namespace Aquaponics.ShoppingList
{
    public interface IShoppingPlan : ITransient
    {
        public int getCommodityId();
        public bool isChecked();

        public void setCommodityId(int _commodityId);
        public void setIsChecked(bool _isChecked);
    }
}
