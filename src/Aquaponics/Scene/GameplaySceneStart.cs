using System.Collections;
using Aquaponics.Clock;
using Aquaponics.GameTick;
using Aquaponics.Player;
using Aquaponics.PlotTreeMediator;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;

namespace Aquaponics.Scene
{
    /// <summary>
    /// The gameplay scene's start: the clock gets its units before the scene's views subscribe to
    /// it; then the session runs as host, and the clock, the game tick and the player states begin;
    /// the plot tree starts with the clock.
    /// </summary>
    public class GameplaySceneStart : MonoObject
    {
        protected override void onAwake()
        {
            base.onAwake();
            ClockManager clockManager = ClockManager.getInstance();
            clockManager.init();
            clockManager.addClockUnit(new ClockUnit(EClockUnitType.Minute, 0, 59));
            clockManager.addClockUnit(new ClockUnit(EClockUnitType.Hour, ConstantGame.MIN_HOUR_DAY, 23));
            clockManager.addClockUnit(new ClockUnit(EClockUnitType.Day, 1, int.MaxValue));
        }

        protected override void onStart()
        {
            base.onStart();
            StartCoroutine(startGame());
        }

        /// <summary>
        /// The host starts once every object of the scene has started (the doors make their
        /// interactables at their start, which the farm store locks when it starts on the server).
        /// The clock one frame later, so every view of the scene has subscribed when it first
        /// publishes (the objective view too, which hides itself at its start).
        /// </summary>
        private IEnumerator startGame()
        {
            yield return null;
            Seed.Session.start();
            Seed.Player.load();
            Seed.NetworkManager.load();
            Seed.NetworkManager.startHost();
            DDOLSingleton<PlayerStateManager>.getInstance().initState();
            yield return null;
            PlotTreeMediatorHFS.getInstance().activatePlotTree();
            ClockManager.getInstance().activate();
            DDOLSingleton<GameTickManager>.getInstance().activate(true);
        }
    }
}
