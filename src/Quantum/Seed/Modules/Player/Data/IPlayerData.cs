namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// Who a player is: an id of its own, a display name and its Steam identity.
    /// </summary>
    public interface IPlayerData
    {
        public string getUuid();
        public string getPlayerName();
        public string getSteamId();
        public string getSteamName();
    }
}
