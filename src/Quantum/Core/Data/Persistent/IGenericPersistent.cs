namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// A row of a TSV table, read by column name.
    /// </summary>
    public interface IGenericPersistent
    {
        /// <summary>
        /// The cell of this column converted to T; default(T) for a missing column or empty cell.
        /// </summary>
        T getAttribute<T>(string _attributeName);
    }
}
