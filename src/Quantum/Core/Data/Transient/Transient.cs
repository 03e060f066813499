using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Base of a concrete transient type T (class X : Transient&lt;X&gt;). The statics work on T's
    /// registry of tracked instances: ids start at 1 and increase; destroyInstances empties it.
    /// </summary>
    public abstract class Transient<T> : BaseTransient where T : ITransient, new()
    {
        internal override Type getRegistryType()
        {
            return typeof(T);
        }

        /// <summary>
        /// A new tracked instance with default attributes.
        /// </summary>
        public static T make()
        {
            return make(null, true);
        }

        /// <summary>
        /// A new instance whose attributes are the data's keys; setup() runs after they are set.
        /// Untracked instances (_trackInstance false) stay out of the registry and are not saved.
        /// Data holding the id of a tracked instance updates that instance instead.
        /// </summary>
        public static T make(JObject _data, bool? _trackInstance = true, int? _persistentId = null)
        {
            return (T)(object)create(typeof(T), _data, _trackInstance ?? true, _persistentId, null, null);
        }

        /// <summary>
        /// The tracked instance with the lowest id whose attributes hold every key/value of the
        /// filter (any instance for a null filter); default when there is none.
        /// </summary>
        public static T first(JObject _filter = null)
        {
            foreach (BaseTransient _transient in getRegistry(typeof(T)).Values)
            {
                if (_filter == null || _filter.Properties().All(_property => JToken.DeepEquals(_transient.getAttribute<JToken>(_property.Name), _property.Value)))
                {
                    return (T)(object)_transient;
                }
            }

            return default;
        }

        public static int count()
        {
            return getRegistry(typeof(T)).Count;
        }

        public static bool isEmpty()
        {
            return count() == 0;
        }

        public static bool isNotEmpty()
        {
            return count() > 0;
        }

        /// <summary>
        /// A copy of the registry, keyed by id, in id order.
        /// </summary>
        public static Dictionary<int, ITransient> getInstances()
        {
            return getRegistry(typeof(T)).ToDictionary(_pair => _pair.Key, _pair => (ITransient)_pair.Value);
        }

        /// <summary>
        /// Empties T's registry and restarts its ids at 1.
        /// </summary>
        public static void destroyInstances()
        {
            destroyInstances(typeof(T));
        }
    }
}
