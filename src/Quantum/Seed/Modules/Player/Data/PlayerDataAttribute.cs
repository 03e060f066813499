namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// Base of a game's table of player attribute names (its constants).
    /// </summary>
    public class PlayerDataAttribute
    {
    }
}
