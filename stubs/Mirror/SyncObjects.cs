// Stand-in for Mirror's synced collections (the Mirror package is not available here). Server and client are
// one process, so a SyncDictionary/SyncList is its own collection on both sides; each change raises Callback
// at once, as Mirror does on a host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mirror
{
    /// <summary>
    /// Empty in this stub, whereas Mirror's SyncObject carries the members that serialize,
    /// deserialize and reset changes for the network, so nothing here is ever sent.
    /// </summary>
    public abstract class SyncObject
    {
    }

    public class SyncDictionary<TKey, TValue> : SyncObject, IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>
    {
        public enum Operation : byte
        {
            OP_ADD,
            OP_CLEAR,
            OP_REMOVE,
            OP_SET
        }

        /// <summary>Raised after each change with the operation, the key and the new (or removed) value.</summary>
        public Action<Operation, TKey, TValue> Callback;

        private readonly Dictionary<TKey, TValue> objects;

        public SyncDictionary() : this(new Dictionary<TKey, TValue>())
        {
        }

        public SyncDictionary(IEqualityComparer<TKey> comparer) : this(new Dictionary<TKey, TValue>(comparer ?? EqualityComparer<TKey>.Default))
        {
        }

        public SyncDictionary(Dictionary<TKey, TValue> objects)
        {
            this.objects = objects;
        }

        public int Count => objects.Count;

        /// <summary>
        /// Always false in this stub, so any side may write. Mirror reports read-only on a side
        /// that may not change the collection and throws on such a write.
        /// </summary>
        public bool IsReadOnly => false;

        public ICollection<TKey> Keys => objects.Keys;

        public ICollection<TValue> Values => objects.Values;

        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => objects.Keys;

        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => objects.Values;

        public TValue this[TKey key]
        {
            get { return objects[key]; }
            set
            {
                bool exists = objects.ContainsKey(key);
                objects[key] = value;
                Callback?.Invoke(exists ? Operation.OP_SET : Operation.OP_ADD, key, value);
            }
        }

        public void Add(TKey key, TValue value)
        {
            objects.Add(key, value);
            Callback?.Invoke(Operation.OP_ADD, key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            if (!objects.TryGetValue(key, out TValue old))
            {
                return false;
            }
            objects.Remove(key);
            Callback?.Invoke(Operation.OP_REMOVE, key, old);
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            objects.Clear();
            Callback?.Invoke(Operation.OP_CLEAR, default, default);
        }

        public bool ContainsKey(TKey key)
        {
            return objects.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return objects.TryGetValue(item.Key, out TValue value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return objects.TryGetValue(key, out value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)objects).CopyTo(array, arrayIndex);
        }

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }
}
