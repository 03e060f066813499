/*
 * Keeps the player's stat values and unlocked achievement ids in memory, and mirrors them to Steam
 * when SteamAPI.Init succeeds. init must run first to set the initialized flag, and load then
 * builds both databases. setStat uses the stats database to decide whether a stat reaches Steam,
 * and unlocks each achievement tied to that stat once the value reaches its complete value. Update
 * runs Steam callbacks each frame while Steam is initialized.
 */
using System.Collections.Generic;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Steam.StatsAndAchievements;
using Steamworks;
using UnityEngine;

namespace Quantum.Seed.Modules.Steam
{
    /// <summary>
    /// The player's Steam identity, stats and achievements. Stats are kept here; they reach Steam
    /// only while a Steam client runs. Without one, the id and name are empty.
    /// </summary>
    public class SteamModule : MonoObject
    {
        private readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private readonly HashSet<string> unlockedAchievements = new HashSet<string>();
        private DatabaseSteamAchievements achievementsDatabase;
        private DatabaseSteamStats statsDatabase;
        private bool initialized;

        public void init()
        {
            initialized = SteamAPI.Init();
            if (!initialized)
            {
                Debug.Log("[Steam] no Steam client is running");
            }
        }

        public string getSteamId()
        {
            return initialized ? SteamUser.GetSteamID().ToString() : "";
        }

        public string getSteamName()
        {
            return initialized ? SteamFriends.GetPersonaName() : "";
        }

        /// <summary>
        /// Sets up the achievements and stats databases.
        /// </summary>
        public void load<TAchievements, TStats>() where TAchievements : DatabaseSteamAchievements, new() where TStats : DatabaseSteamStats, new()
        {
            achievementsDatabase = new TAchievements();
            achievementsDatabase.init();
            statsDatabase = new TStats();
            statsDatabase.init();
        }

        /// <summary>
        /// Keeps the stat and unlocks the achievements whose complete value it reaches.
        /// </summary>
        public void setStat(string _statsId, int _value)
        {
            stats[_statsId] = _value;
            // False until load has run, when no Steam client is running, or when the stats
            // database keeps this stat local; the dictionary above stores the value in every case.
            bool sendToSteam = initialized && statsDatabase != null && statsDatabase.isSentToSteam(_statsId);
            if (sendToSteam)
            {
                SteamUserStats.SetStat(_statsId, _value);
            }
            if (achievementsDatabase != null)
            {
                foreach (AchievementDataSteam achievement in achievementsDatabase.getAchievements())
                {
                    // Add returns false for an id already unlocked, so each achievement unlocks at
                    // most once: with a complete value of 10, setting 12 unlocks it and a later 15
                    // does nothing. Add runs before sendToSteam is tested, so the id is marked
                    // even when nothing goes to Steam.
                    if (achievement.getStatsId() == _statsId && _value >= achievement.getCompleteValue()
                        && unlockedAchievements.Add(achievement.getAchievementId()) && sendToSteam)
                    {
                        SteamUserStats.SetAchievement(achievement.getAchievementId());
                    }
                }
            }
            if (sendToSteam)
            {
                // One store per call, after the stat and any achievements are set.
                SteamUserStats.StoreStats();
            }
        }

        private void Update()
        {
            if (initialized)
            {
                SteamAPI.RunCallbacks();
            }
        }
    }
}
