using System;
using UnityEngine;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// Catalogue entry stored inline in a database asset, with a serialized id; its serialized
    /// fields are readable by name.
    /// </summary>
    [Serializable]
    public class SerializableObjectPersistent : ISerializableObjectPersistent
    {
        [SerializeField] private int id;

        public int getId()
        {
            return id;
        }

        /// <summary>
        /// Reads a serialized field by name, e.g. getAttribute&lt;string&gt;("chapter_key").
        /// </summary>
        public T getAttribute<T>(string _fieldName)
        {
            return SerializedFieldReader.getValue<T>(this, _fieldName);
        }
    }
}
