/*
 * Supplies one stats id per achievement node in the plot tree, formed as the key plus "-stats".
 * The ids come from the PlotTreeSystem passed to setPlotTreeSystem, which must be called before
 * initStatsIds. The prevent list is set to an empty list.
 */
using System.Linq;
using System.Collections.Generic;
using Quantum.Seed.Modules.Steam.StatsAndAchievements;

namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotTreeSteamStats : DatabaseSteamStats
    {
        private static PlotTreeSystem plotTreeSystem;

        public static void setPlotTreeSystem(PlotTreeSystem _plotTreeSystem)
        {
            plotTreeSystem = _plotTreeSystem;
        }

        protected override void initStatsIds()
        {
            statsIds = getSteamStatsIds();
        }

        private List<string> getSteamStatsIds()
        {
            var _achievements = plotTreeSystem.getAchievementPlots();
            return _achievements.Select(_p => _p.getStatsID()).ToList();
        }
        
        protected override void initStatsIdsOfPreventToSteam()
        {
            statsIdsOfPreventToSteam = new List<string>();
        }
    }
}
