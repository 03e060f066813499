/*
 * Names the system-side actions of the plot flow; None, at 0, means no action.
 */
namespace Aquaponics.PlotTreeMediator
{
    public enum EPlotSystemAction
    {
        None,
        StartTutorial,
        AndrewComeToStore,
        BryanComeToStore,
        UnlockGrowbed,
        BuyerStartComing,
        InitGame,
        EnableGreenhouseDoor,
    }
}
