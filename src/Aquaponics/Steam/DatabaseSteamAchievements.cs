/*
 * Registers a single Steam achievement entry. The entry pairs the achievement's enum value with
 * the number 1, its Steam achievement id and a stat id.
 */
using Quantum.Seed.Data.Trackers;
using System.Collections.Generic;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Steam.StatsAndAchievements;

namespace Aquaponics.Steam
{
    public class DatabaseSteamAchievements : Quantum.Seed.Modules.Steam.StatsAndAchievements.DatabaseSteamAchievements
    {
        protected override void initAchievements()
        {
            achievements = new List<AchievementDataSteam>() {
                new AchievementDataSteam(EAchievement.BLOSSOMING_BEGGININGS.toInt32(), 1, ESteamAPIAchievementID.BLOSSOMING_BEGGININGS, ESteamAPIStatsID.STAT_TOTAL_FLOWER_ARRANGEMENT),
            };
        }
    }
}
