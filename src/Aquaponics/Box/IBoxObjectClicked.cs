/*
 * Callback for a box click, carrying the box and the EInteractionType that was used.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.Box
{
    public interface IBoxObjectClicked
    {
        void onBoxObjectClicked(IBoxObject _boxObject, EInteractionType _interactionType);
    }
}
