using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Inventory.Data
{
    /// <summary>
    /// Transient with sub-items, kept as the list relation "sub_items"; with saveRelations true
    /// they are saved and loaded with the carrier.
    /// </summary>
    public abstract class CarrierTransient<T> : Transient<T>, ICarrierTransient where T : ITransient, new()
    {
        private const string SUB_ITEMS = "sub_items";

        public void addSubItem(ITransient _item)
        {
            appendListRelation(SUB_ITEMS, _item);
        }

        public void removeSubItem(ITransient _item)
        {
            removeTransientInListRelation(SUB_ITEMS, _item);
        }

        /// <summary>
        /// The sub-items in insertion order; a copy, so callers may remove while iterating it.
        /// </summary>
        public List<ITransient> getSubItems()
        {
            return new List<ITransient>(getListRelation(SUB_ITEMS));
        }
    }
}
