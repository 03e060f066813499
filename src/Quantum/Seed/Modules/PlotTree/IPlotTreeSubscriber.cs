/*
 * Plot tree callbacks: a key activated, completed or claimed, a variable given a new int value,
 * and the whole tree completed.
 */
namespace Quantum.Seed.Modules.PlotTree
{
    public interface IPlotTreeSubscriber
    {
        void onPlotKeyCompleted(string _key);
        void onPlotKeyActivated(string _key);
        void onPlotKeyClaimed(string _key);
        void onPlotVariableUpdated(string _variable, int _value);
        void onPlotTreeCompleted();
    }
}
