/*
 * A transient plant item with no attributes of its own, excluded from save and load.
 */
using Quantum.Core.Data.Transient;

namespace Sandbox.DataRelation.Data
{
    public class Plant : Transient<Plant>
    {
        public override bool skipSaveLoad => true;
    }
}
