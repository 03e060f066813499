/*
 * Tracked plot tree events; the only one is a claim.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    public enum EPlotTreeEventTracker
    {
        PLOT_TREE_CLAIMED,
    }
}
