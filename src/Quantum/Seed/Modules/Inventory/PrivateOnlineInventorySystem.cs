namespace Quantum.Seed.Modules.Inventory
{
    /// <summary>
    /// Inventory of one player: of all clients, only the one that owns this object receives the
    /// changes and raises the Client_ events.
    /// </summary>
    public class PrivateOnlineInventorySystem : SharedOnlineInventorySystem
    {
        protected override bool shouldReceive()
        {
            return isClient && isOwned;
        }
    }
}
