/*
 * Runs a named plot action with a list of string parameters.
 */
using System.Collections.Generic;

namespace Quantum.Seed.Modules.PlotTree
{
    public interface IPlotActionImplementer
    {
        void runAction(string _action, List<string> _params);
    }
}
