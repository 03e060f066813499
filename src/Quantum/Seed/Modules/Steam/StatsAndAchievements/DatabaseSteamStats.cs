using System.Collections.Generic;

namespace Quantum.Seed.Modules.Steam.StatsAndAchievements
{
    /// <summary>
    /// The game's stats, and those of them that are kept locally only and never sent to Steam.
    /// </summary>
    public abstract class DatabaseSteamStats
    {
        protected List<string> statsIds = new List<string>();
        protected List<string> statsIdsOfPreventToSteam = new List<string>();

        public void init()
        {
            initStatsIds();
            initStatsIdsOfPreventToSteam();
        }

        protected abstract void initStatsIds();

        protected abstract void initStatsIdsOfPreventToSteam();

        /// <summary>
        /// A stat of the game that may be sent to Steam.
        /// </summary>
        public bool isSentToSteam(string _statsId)
        {
            return statsIds.Contains(_statsId) && !statsIdsOfPreventToSteam.Contains(_statsId);
        }
    }
}
