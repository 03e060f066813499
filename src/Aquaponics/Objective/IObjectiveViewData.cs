/*
 * One objective entry: a title string with int progress and target.
 */
namespace Aquaponics.Objective
{
    public interface IObjectiveViewData
    {
        string getTitle();

        int getProgress();

        int getTarget();
    }
}
