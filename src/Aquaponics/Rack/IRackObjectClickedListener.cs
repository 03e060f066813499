/*
 * Told which rack was clicked and with which interaction type.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.Rack
{
    public interface IRackObjectClickedListener
    {
        public void onRackObjectClicked(IRackObject _rackObject, EInteractionType _interactionType);
    }
}
