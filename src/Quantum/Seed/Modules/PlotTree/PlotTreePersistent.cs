/*
 * A row type for PlotTreeDatabase that adds nothing to SerializableObjectPersistent.
 */
using Quantum.Core.Data.Persistent;

namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotTreePersistent : SerializableObjectPersistent
    {
    }
}
