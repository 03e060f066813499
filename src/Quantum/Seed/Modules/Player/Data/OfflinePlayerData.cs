namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// The default offline player data: identity only.
    /// </summary>
    public class OfflinePlayerData : BasePlayerData<OfflinePlayerData>, IOfflinePlayerData
    {
    }
}
