/*
 * Hold callbacks for boxes: start, progress update, perform and cancel, each with the interaction
 * type. They take the concrete BoxObject class rather than IBoxObject.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.Box
{
    public interface IBoxObjectHoldListener
    {
        void onStartHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType);

        void onUpdateHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType, float _normalizedPercentage);

        void onPerformHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType);

        void onCancelHoldBoxObject(BoxObject _boxObject, EInteractionType _interactionType);
    }
}
