/*
 * Holds the game's achievements in a list that stays empty until init runs the subclass's
 * initAchievements to fill it.
 */
using System.Collections.Generic;

namespace Quantum.Seed.Modules.Steam.StatsAndAchievements
{
    /// <summary>
    /// The game's achievements; subclasses fill them in initAchievements.
    /// </summary>
    public abstract class DatabaseSteamAchievements
    {
        protected List<AchievementDataSteam> achievements = new List<AchievementDataSteam>();

        public void init()
        {
            initAchievements();
        }

        protected abstract void initAchievements();

        /// <summary>
        /// Returns the stored list itself, so a caller's changes alter this database's list.
        /// </summary>
        public List<AchievementDataSteam> getAchievements()
        {
            return achievements;
        }
    }
}
