using UnityEngine;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// Catalogue entry asset with a serialized id; its serialized fields are readable by name.
    /// </summary>
    public class ScriptableObjectPersistent : ScriptableObject, ISerializableObjectPersistent
    {
        [SerializeField] private int id;

        public int getId()
        {
            return id;
        }

        /// <summary>
        /// Reads a serialized field by name, e.g. getAttribute&lt;Sprite&gt;("image").
        /// </summary>
        public T getAttribute<T>(string _fieldName)
        {
            return SerializedFieldReader.getValue<T>(this, _fieldName);
        }
    }
}
