using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Inventory.Data
{
    /// <summary>
    /// A transient that carries other transients (goods in a box or on a rack).
    /// </summary>
    public interface ICarrierTransient : ITransient
    {
        void addSubItem(ITransient _item);

        void removeSubItem(ITransient _item);

        /// <summary>
        /// The carried transients in insertion order (a copy).
        /// </summary>
        List<ITransient> getSubItems();
    }
}
