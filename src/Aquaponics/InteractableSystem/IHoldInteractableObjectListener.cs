/*
 * Extends IInteractableObjectListener with four hold callbacks, so an implementer supplies eight
 * methods: focus, lost focus, click and focused message, plus start, cancel, perform and update
 * hold.
 */
namespace Aquaponics.InteractableSystem
{
    public interface IHoldInteractableObjectListener : IInteractableObjectListener
    {
        void onStartHold(EInteractionType _interactionType);

        void onCancelHold(EInteractionType _interactionType);

        void onPerformHold(EInteractionType _interactionType);

        void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage);
    }
}
