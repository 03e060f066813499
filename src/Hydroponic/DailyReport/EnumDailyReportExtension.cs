/*
 * Gives each daily report enum value its name in lower case, using invariant culture rules.
 */
using UnityEngine;

namespace Hydroponic.DailyReport
{
    public static class EnumDailyReportExtension
    {
        public static string toStringLower(this EnumDailyReport _enumDailyReport)
        {
            return _enumDailyReport.ToString().ToLowerInvariant();
        }
    }
}
