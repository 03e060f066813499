using System.Collections.Generic;

namespace Aquaponics.ShoppingList
{
    /// <summary>
    /// Produces a list of shopping plans.
    /// </summary>
    public interface IFactoryShoppingList
    {
        public List<IShoppingPlan> generateShoppingList();
    }
}
