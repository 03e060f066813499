/*
 * Receives each spawned NPC as an IOnlineNpc.
 */
namespace Aquaponics.Npc
{
    public interface IListenerNpcSpawner
    {
        void onNpcSpawned(IOnlineNpc _onlineNpc);
    }
}
