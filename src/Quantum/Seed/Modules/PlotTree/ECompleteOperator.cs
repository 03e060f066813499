/*
 * Comparison operators as text, internal to this assembly: >= and ==.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    static class ECompleteOperator
    {
        internal const string MORE_OR_EQUAL = ">=";
        internal const string EQUAL = "==";
    }
}
