/*
 * Plot node display states, from LOCKED at 0 through ACTIVE and COMPLETED to CLAIMED.
 */
namespace Aquaponics.Tablet
{
    internal enum PlotDiagramState
    {
        LOCKED,
        ACTIVE,
        COMPLETED,
        CLAIMED
    }
}
