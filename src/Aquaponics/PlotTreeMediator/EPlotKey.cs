/*
 * Internal keys for plot nodes; None is 0, the unset default.
 */
namespace Aquaponics.PlotTreeMediator
{
    internal enum EPlotKey
    {
        None,
        OpenStore,
        HireCashier,
        OpenGreenhouse,
        HydroponicsGreenhouse,
    }
}
