/*
 * Holds the Steam stat id string used by both Steam databases.
 */
namespace Aquaponics.Steam
{
    public class ESteamAPIStatsID
    {
        public const string STAT_TOTAL_FLOWER_ARRANGEMENT = "STAT_TOTAL_FLOWER_ARRANGEMENT";
    }
}
