namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// The default online player data: a copy made for each spawned player, never saved.
    /// </summary>
    public class OnlinePlayerData : BasePlayerData<OnlinePlayerData>, IOnlinePlayerData
    {
        public override bool skipSaveLoad => true;
    }
}
