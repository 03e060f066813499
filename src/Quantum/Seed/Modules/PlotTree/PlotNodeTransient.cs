/*
 * Wraps one plot tree node and exposes its fields through getAttribute lookups keyed by
 * PlotTreeAttribute names. Most getters return the raw string. getCompleteValueInt and
 * isAchievementBool parse their values, and getPrerequisites walks the numbered prerequisite
 * attributes once and caches the list. The stats and achievement ids are both derived from the
 * node key, so every class that asks for a given node's ids gets the same values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.PlotTree
{
    public class PlotNodeTransient : Transient<PlotNodeTransient>, IPlotNodeTransient
    {
        /// <summary>
        /// This suffix is appended to the key, so node p12 gets the stats id p12-stats.
        /// </summary>
        private const string SUFFIX_STATS                = "-stats";
        /// <summary>
        /// Every node reports the same completion target of 1 for its achievement.
        /// </summary>
        private const int    ACHIEVEMENT_COMPLETE_VALUE  = 1;

        /// <summary>
        /// The list is built on the first call of getPrerequisites. Later calls return the same
        /// list without reading the attributes again.
        /// </summary>
        private List<string> prerequisites;

        // key
        public string getKey()
        {
            return getAttribute<string>(PlotTreeAttribute.KEY);
        }

        // title
        public string getTitle()
        {
            return getAttribute<string>(PlotTreeAttribute.TITLE);
        }

        // desc
        public string getDesc()
        {
            return getAttribute<string>(PlotTreeAttribute.DESC);
        }

        // on_start_system_action
        public string getOnStartSystemAction()
        {
            return getAttribute<string>(PlotTreeAttribute.ON_START_SYSTEM_ACTION);
        }

        // action_to_do
        public string getActionToDo()
        {
            return getAttribute<string>(PlotTreeAttribute.ACTION_TO_DO);
        }

        // complete_variable
        public string getCompleteVariable()
        {
            return getAttribute<string>(PlotTreeAttribute.COMPLETE_VARIABLE);
        }

        // complete_operator
        public string getCompleteOperator()
        {
            return getAttribute<string>(PlotTreeAttribute.COMPLETE_OPERATOR);
        }
        
        // complete_value
        public string getCompleteValue()
        {
            return getAttribute<string>(PlotTreeAttribute.COMPLETE_VALUE);
        }
        
        public int getCompleteValueInt()
        {
            if(int.TryParse(getCompleteValue(), out var _value))
            {
                return _value;
            }

            // int.MinValue marks a missing or non-numeric value, such as an empty string or "ten".
            return int.MinValue;
        }

        // prerequisite_{N}
        public List<string> getPrerequisites()
        {
            if (prerequisites == null)
            {
                prerequisites = new List<string>();
                // Numbering starts at 1, and the scan stops at the first index that is missing or
                // holds "-".
                int n = 1;
                bool foundPrerequisites;
                do
                {
                    foundPrerequisites = false;
                    var prerequisiteKey = PlotTreeAttribute.PREREQUISITE_N.Replace("{N}", n.ToString());
                    if (hasAttribute(prerequisiteKey))
                    {
                        var prerequisite = getAttribute<string>(prerequisiteKey);
                        // Example: prerequisite_1 = A, prerequisite_2 = B and prerequisite_3 = "-"
                        // yield [A, B]; prerequisite_4 is never read, even if it is set.
                        if (prerequisite != "-")
                        {
                            prerequisites.Add(prerequisite);
                            foundPrerequisites = true;
                        }
                    }
                    n++;
                } while (foundPrerequisites);
            }

            return prerequisites;
        }

        // on_complete_system_action
        public string getOnCompleteSystemAction()
        {
            return getAttribute<string>(PlotTreeAttribute.ON_COMPLETE_SYSTEM_ACTION);
        }

        // reward_info
        public string getRewardInfo()
        {
            return getAttribute<string>(PlotTreeAttribute.REWARD_INFO);
        }

        // chapter
        public string getChapter()
        {
            return getAttribute<string>(PlotTreeAttribute.CHAPTER);
        }
        
        // is_achievement
        public string isAchievement()
        {
            return getAttribute<string>(PlotTreeAttribute.IS_ACHIEVEMENT);
        }

        public bool isAchievementBool()
        {
            // Only a value that parses to exactly 1 counts; "true", "yes" or an empty value all
            // give false.
            return int.TryParse(isAchievement(), out int _isAchievement) && _isAchievement == 1;
        }

        public string getStatsID()
        {
            return getKey() + SUFFIX_STATS;
        }

        public string getAchievementID()
        {
            // The achievement id is the bare key, while the stats id adds the suffix.
            return getKey();
        }

        public int getAchievementCompleteValue()
        {
            return ACHIEVEMENT_COMPLETE_VALUE;
        }

        public string getUpgradePrice()
        {
            return getAttribute<string>(PlotTreeAttribute.UPGRADE_PRICE);
        }
        
        public string getUpgradeDesc()
        {
            return getAttribute<string>(PlotTreeAttribute.UPGRADE_DESC);
        }
    }
}
