/*
 * Growbed manager callbacks for commodity holds and for growbed click, focus, hold and move
 * completion. Each method here also appears with the same signature in
 * IInteractableGrowbedListener, which adds onClickStorage and onClickCommodity.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.InteractableGrowbed
{
    public interface IGrowbedManagerListener
    {
        /// <summary>
        /// Commodity hold callbacks pass the growbed with the InteractableCommodity class, so a
        /// listener knows which growbed the commodity came with.
        /// </summary>
        void onStartHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onCancelHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onPerformHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onUpdateHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity,
            float _normalizedPercentage);
        
        void onClickGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        /// <summary>
        /// Focus passes a float distance; lost focus passes only the growbed.
        /// </summary>
        void onFocusGrowbed(IInteractableGrowbed _interactableGrowbed, float _distance);

        void onLostFocusGrowbed(IInteractableGrowbed _interactableGrowbed);

        void onStartHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onCancelHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onPerformHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onUpdateHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType, float _normalizedPercentage);

        void onMoveGrowbedCompleted(IInteractableGrowbed _interactableGrowbed);
    }
}
