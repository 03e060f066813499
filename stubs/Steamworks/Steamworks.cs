// Stand-in for Steamworks.NET, the Steam client API (Steam is not available here): no Steam client runs,
// so Init fails, and the user, friends and stats calls answer as Steam does when it is not initialised.
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            return false;
        }

        public static void RunCallbacks()
        {
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID();
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return "";
        }
    }

    public static class SteamUserStats
    {
        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }
}
