/*
 * A holdable target that inherits onClick from IClickable, adds the same four hold callbacks, and
 * reports a float hold duration.
 */
namespace Aquaponics.InteractableSystem
{
    public interface IHoldable : IClickable
    {
        void onStartHold(EInteractionType _interactionType);

        void onCancelHold(EInteractionType _interactionType);

        void onPerformHold(EInteractionType _interactionType);

        void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage);

        float getHoldDurationSeconds();
    }
}
