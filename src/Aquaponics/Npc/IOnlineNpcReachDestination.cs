/*
 * Arrival callback naming which IOnlineNpc arrived, the form that server_moveNpc takes.
 */
namespace Aquaponics.Npc
{
    public interface IOnlineNpcReachDestination
    {
        void OnOnlineNpcReachDestination(IOnlineNpc _onlineNpc);
    }
}
