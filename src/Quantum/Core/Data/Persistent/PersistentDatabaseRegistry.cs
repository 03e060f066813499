using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// The databases that have been loaded or have made transients, by type name, so a transient
    /// rebuilt from a save or the network can fetch its Unity object attributes (prefab, icon...)
    /// from its entry again.
    /// </summary>
    internal static class PersistentDatabaseRegistry
    {
        private static readonly Dictionary<string, Func<int, string, Object>> resolvers = new Dictionary<string, Func<int, string, Object>>();

        public static void register(string _databaseName, Func<int, string, Object> _resolver)
        {
            resolvers[_databaseName] = _resolver;
        }

        public static Object findObject(string _databaseName, int _persistentId, string _fieldName)
        {
            return resolvers.TryGetValue(_databaseName, out var _resolver) ? _resolver(_persistentId, _fieldName) : null;
        }
    }
}
