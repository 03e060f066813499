namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// The local player's own data, kept in the save.
    /// </summary>
    public interface IOfflinePlayerData : IPlayerData
    {
        public void setPlayerName(string _playerName);
    }
}
