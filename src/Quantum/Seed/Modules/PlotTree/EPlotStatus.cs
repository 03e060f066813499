/*
 * Plot node lifecycle, in the same order as PlotDiagramState; Inactive is 0.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    public enum EPlotStatus
    {
        Inactive,
        Active,
        Completed,
        Claimed
    }
}
