/*
 * Builds a random shopping list of one to three plans, each naming a distinct commodity from the
 * commodity database and starting unchecked.
 */
using System.Collections.Generic;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.ShoppingList
{
    public class FactoryShoppingList : MonoObject, IFactoryShoppingList
    {
        [SerializeField]
        private DatabaseCommodity databaseCommodity;
        
        public List<IShoppingPlan> generateShoppingList()
        {
            var allData = databaseCommodity.getScriptableObjectData();
            var listShoppingPlan = new List<IShoppingPlan>();
            // Unity's integer Random.Range excludes its upper bound, so this yields 1, 2 or 3
            // plans.
            int amountOfShoppingPlan = Random.Range(1,4);
            for (int i = 0; i < amountOfShoppingPlan; i++)
            {
                int randomIndex = Random.Range(0, allData.Count);
                
                int commodityId = allData[randomIndex].getId();
                // Removing the picked entry means later draws for this list cannot repeat a
                // commodity.
                allData.RemoveAt(randomIndex);
                
                ShoppingPlan shoppingPlan = Transient<ShoppingPlan>.make();
                shoppingPlan.setIsChecked(false);
                shoppingPlan.setCommodityId(commodityId);

                listShoppingPlan.Add(shoppingPlan);
            }
            
            return listShoppingPlan;
        }
    }
}
