/*
 * Money-change callback; the new amount is read from the passed manager.
 */
namespace Aquaponics.Player
{
    public interface IHFSPlayerMoneySubscriber
    {
        public void onHFSPlayerMoneyChanged(IHFSPlayerManager _playerManager);
    }
}
