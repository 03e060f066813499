/*
 * Growbed-level callbacks for click, focus, hold, move completion, storage clicks, and commodity
 * clicks and holds. It is the wider of two listener contracts, holding every
 * IGrowbedManagerListener method plus two more.
 */
using Aquaponics.InteractableSystem;
using Aquaponics.Market;

namespace Aquaponics.InteractableGrowbed
{
    public interface IInteractableGrowbedListener
    {
        void onClickGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onFocusGrowbed(IInteractableGrowbed _interactableGrowbed, float _distance);

        void onLostFocusGrowbed(IInteractableGrowbed _interactableGrowbed);

        void onStartHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onCancelHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        void onPerformHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType);

        /// <summary>
        /// Hold callbacks carry the EInteractionType, so Main, Alt and Alt2 holds reach the same
        /// method.
        /// </summary>
        void onUpdateHoldGrowbed(IInteractableGrowbed _interactableGrowbed, EInteractionType _interactionType, float _normalizedPercentage);

        /// <summary>
        /// Passes the clicked storage, which is the storage listener's only argument, together with
        /// the growbed.
        /// </summary>
        void onClickStorage(IInteractableGrowbed _interactableGrowbed, IInteractableGrowbedStorage _interactableStorage);

        void onMoveGrowbedCompleted(IInteractableGrowbed _interactableGrowbed);

        /// <summary>
        /// Unlike the other callbacks, its first argument is the concrete InteractableGrowbedItem
        /// rather than IInteractableGrowbed.
        /// </summary>
        void onClickCommodity(InteractableGrowbedItem _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onStartHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onCancelHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onPerformHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity);

        void onUpdateHoldCommodity(IInteractableGrowbed _interactableGrowbedItem, InteractableCommodity _interactableCommodity,
            float _normalizedPercentage);
    }
}
