/*
 * Builds one achievement record per achievement node in the plot tree. Each record holds the
 * node's transient id, its completion target, its key as the achievement id, and its stats id.
 * setPlotTreeSystem must be called before initAchievements runs.
 */
using System.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Steam.StatsAndAchievements;

namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotTreeSteamAchievements : DatabaseSteamAchievements
    {
        private static PlotTreeSystem plotTreeSystem;

        public static void setPlotTreeSystem(PlotTreeSystem _plotTreeSystem)
        {
            plotTreeSystem = _plotTreeSystem;
        }

        protected override void initAchievements()
        {
            var _achievementPlots = plotTreeSystem.getAchievementPlots();
            achievements = _achievementPlots.Select(_p => new AchievementDataSteam(((ITransient)_p).getId(), _p.getAchievementCompleteValue(), _p.getAchievementID(), _p.getStatsID())).ToList();
        }
    }
}
