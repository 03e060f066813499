using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Quantum.Utils
{
    public static class JArrayExtension
    {
        /// <summary>
        /// The items as T, in order; empty for a null array.
        /// </summary>
        public static List<T> toList<T>(this JArray _array)
        {
            List<T> list = new List<T>();
            if (_array == null)
            {
                return list;
            }
            foreach (JToken item in _array)
            {
                list.Add(item.ToObject<T>());
            }
            return list;
        }
    }
}
