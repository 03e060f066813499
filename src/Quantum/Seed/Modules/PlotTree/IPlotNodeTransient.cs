/*
 * Plot node record read mostly as strings: title and text, start and complete system actions, a
 * completion rule of variable, operator and value, prerequisites, reward, chapter and achievement
 * data.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.PlotTree
{
    public interface IPlotNodeTransient : ITransient
    {
        public string getKey();
        public string getTitle();
        public string getDesc();
        public string getOnStartSystemAction();
        public string getActionToDo();
        public string getCompleteVariable();
        /// <summary>
        /// Operator text, comparable with ECompleteOperator's &gt;= and == strings.
        /// </summary>
        public string getCompleteOperator();
        public string getCompleteValue();
        public List<string> getPrerequisites();
        public string getOnCompleteSystemAction();
        public string getRewardInfo();
        public string getChapter();
        /// <summary>
        /// Returns a string; isAchievementBool below gives the bool form.
        /// </summary>
        public string isAchievement();
        public string getUpgradePrice();
        public string getUpgradeDesc();
        /// <summary>
        /// Int counterpart of getCompleteValue.
        /// </summary>
        public int getCompleteValueInt();
        public bool isAchievementBool();
        public string getStatsID();
        public string getAchievementID();
        public int getAchievementCompleteValue();
    }
}
