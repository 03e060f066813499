/*
 * Runs a plot action only by logging the action name and its parameters to the Unity console.
 */
using System.Collections.Generic;
using UnityEngine;
using Quantum.Seed.Modules.PlotTree;

namespace Quantum.Seed.Modules.PlotTree
{
    public class DebugPlotActionImplementer : IPlotActionImplementer
    {
        public void runAction(string _action, List<string> _params)
        {
            Debug.Log($"[PlotAction] do Plot Action: {_action} | Params: {_params}");
        }
    }
}
