/*
 * Holds the Steam achievement id string used by DatabaseSteamAchievements.
 */
namespace Aquaponics.Steam
{
    public class ESteamAPIAchievementID
    {
        public const string BLOSSOMING_BEGGININGS = "ACH_FBS_BLOSSOM_BEGIN";
    }
}
