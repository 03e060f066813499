/*
 * Declares the one Steam stat id this game lists and sets statsIdsOfPreventToSteam to an empty
 * list.
 */
using System.Collections.Generic;
using Quantum.Seed.Modules.Steam.StatsAndAchievements;

namespace Aquaponics.Steam
{
    public class DatabaseSteamStats : Quantum.Seed.Modules.Steam.StatsAndAchievements.DatabaseSteamStats
    {
        protected override void initStatsIds()
        {
            statsIds = new List<string>() {
                ESteamAPIStatsID.STAT_TOTAL_FLOWER_ARRANGEMENT,
            };
        }

        protected override void initStatsIdsOfPreventToSteam()
        {
            statsIdsOfPreventToSteam = new List<string>();
        }
    }
}
