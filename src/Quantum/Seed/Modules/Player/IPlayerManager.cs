namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// The local player's data while a game runs: load() opens it (from the save, or new), unload()
    /// closes it when the game is left.
    /// </summary>
    public interface IPlayerManager
    {
        public void load();
        public void unload();
        public string getPlayerName();
        public void setPlayerName(string _playerName);
        public string getSteamName();
    }
}
