/*
 * When the object starts, loads the assigned plot tree database, then initialises and starts the
 * shared plot tree system with it.
 */
using System.Threading.Tasks;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.PlotTree;
using UnityEngine;

public class ProxySceneTestTablet : MonoObject
{
    [Header("Reference Database")]
    [SerializeField]
    private PlotTreeDatabase plotTreeDatabase;

    private IPlotTreeSystem plotTreeSystem;

    protected override async void onStart()
    {
        base.onStart();
        await refreshSystem();
    }

    async Task refreshSystem()
    {
        // Awaited first so init receives a fully loaded database.
        await plotTreeDatabase.load();
        plotTreeSystem = Singleton<PlotTreeSystem>.getInstance();
        plotTreeSystem.init(plotTreeDatabase);
        plotTreeSystem.start();
    }
}
