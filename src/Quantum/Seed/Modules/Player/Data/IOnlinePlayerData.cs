namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// A player's data as the server shares it with every client.
    /// </summary>
    public interface IOnlinePlayerData : IPlayerData
    {
    }
}
