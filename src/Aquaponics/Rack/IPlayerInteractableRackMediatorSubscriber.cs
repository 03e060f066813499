/*
 * Told the persistent id of a rack when one is bought.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.Rack
{
    public interface IPlayerInteractableRackMediatorSubscriber
    {
        public void onRackBought(int _rackPersistentId);
    }
}
