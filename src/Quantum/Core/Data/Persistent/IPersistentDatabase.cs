using System.Threading.Tasks;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// A catalogue asset that must be loaded before use.
    /// </summary>
    public interface IPersistentDatabase
    {
        /// <summary>
        /// Runs setup, then reads the TSV file if it exists.
        /// </summary>
        Task load();
    }
}
