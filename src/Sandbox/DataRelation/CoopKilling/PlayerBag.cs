/*
 * Private online inventory that registers a synced int-to-NetworkIdentity dictionary with Mirror
 * in its constructor.
 */
using Mirror;
using Quantum.Seed.Modules.Inventory;

namespace Sandbox.DataRelation.CoopKilling
{
    public class PlayerBag : PrivateOnlineInventorySystem
    {
        private readonly SyncDictionary<int, NetworkIdentity> bagItems = new();


        public PlayerBag()
        {
            InitSyncObject(bagItems);
        }
    }
}
