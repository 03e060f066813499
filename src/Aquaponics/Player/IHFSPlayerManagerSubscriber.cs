/*
 * Callback that receives the player manager when it reports a change.
 */
namespace Aquaponics.Player
{
    public interface IHFSPlayerManagerSubscriber
    {
        public void onHFSPlayerManagerChanged(IHFSPlayerManager _playerManager);
    }
}
