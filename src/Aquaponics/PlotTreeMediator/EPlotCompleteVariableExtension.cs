/*
 * Returns an EPlotCompleteVariable's enum name, as given by ToString, after passing it through
 * convertPascalToKebabCase.
 */
using Assets.Quantum.Utils;
using RENNOVIA.utils;

namespace Aquaponics.PlotTreeMediator
{
    public static class EPlotCompleteVariableExtension
    {
        public static string toKebabCase(this EPlotCompleteVariable _variable)
        {
            return _variable.ToString().convertPascalToKebabCase();
        }
    }
}
