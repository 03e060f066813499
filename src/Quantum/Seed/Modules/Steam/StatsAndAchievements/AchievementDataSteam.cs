/*
 * Fixed data for one achievement: a numeric id, its achievement id string, the id of the stat it
 * follows and its complete value, all set only in the constructor and read back through the
 * getters.
 */
namespace Quantum.Seed.Modules.Steam.StatsAndAchievements
{
    /// <summary>
    /// An achievement, unlocked when its stat reaches the complete value.
    /// </summary>
    public class AchievementDataSteam
    {
        private readonly int id;
        private readonly int completeValue;
        private readonly string achievementId;
        private readonly string statsId;

        /// <summary>
        /// Arguments are stored as given without checks, so null ids or a negative complete value
        /// are kept unchanged.
        /// </summary>
        public AchievementDataSteam(int _id, int _completeValue, string _achievementId, string _statsId)
        {
            id = _id;
            completeValue = _completeValue;
            achievementId = _achievementId;
            statsId = _statsId;
        }

        public int getId()
        {
            return id;
        }

        public int getCompleteValue()
        {
            return completeValue;
        }

        public string getAchievementId()
        {
            return achievementId;
        }

        public string getStatsId()
        {
            return statsId;
        }
    }
}
