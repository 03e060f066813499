namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// Attribute names of the player data; each equals the literal the data classes read.
    /// </summary>
    public static class PlayerDataKey
    {
        public const string STEAM_ID = "steam_id";
        public const string STEAM_NAME = "steam_name";
        public const string PLAYER_NAME = "player_name";
        public const string UUID = "uuid";
        public const string MONEY = "money";
        public const string LAST_SELLING_PRICES = "last_selling_price";
        public const string IS_STORE_OPEN = "is_store_open";
        public const string IS_STORE_SIGN_OPEN = "is_store_sign_open";
        public const string EMPLOYEE_PRIORITIZE_STATS = "employee_prioritize_stats";
        public const string EMPLOYEE_ACTIVE_PRIORITIES = "employee_active_priorities";
    }
}
