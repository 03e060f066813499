using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// One row of a TSV table: the cells as text, keyed by column name.
    /// </summary>
    internal class GenericPersistent : IGenericPersistent
    {
        private readonly Dictionary<string, string> cells;

        public GenericPersistent(Dictionary<string, string> _cells)
        {
            cells = _cells;
        }

        public T getAttribute<T>(string _attributeName)
        {
            if (_attributeName == null || !cells.TryGetValue(_attributeName, out string _cell))
            {
                return default;
            }

            return AttributeConverter.convert<T>(new JValue(_cell));
        }

        /// <summary>
        /// True when the table has this column.
        /// </summary>
        public bool hasAttribute(string _attributeName)
        {
            return cells.ContainsKey(_attributeName);
        }

        /// <summary>
        /// The column names in file order.
        /// </summary>
        public IEnumerable<string> getAttributeNames()
        {
            return cells.Keys;
        }
    }
}
