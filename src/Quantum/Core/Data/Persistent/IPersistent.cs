namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// A catalogue entry with an id.
    /// </summary>
    public interface IPersistent
    {
        int getId();
    }
}
