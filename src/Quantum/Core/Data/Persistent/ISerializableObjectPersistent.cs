namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// A catalogue entry whose serialized fields can be read by name.
    /// </summary>
    public interface ISerializableObjectPersistent : IPersistent
    {
        /// <summary>
        /// The value of the serialized field with this name; default(T) when there is none.
        /// </summary>
        T getAttribute<T>(string _fieldName);
    }
}
