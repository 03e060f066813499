namespace Aquaponics.InteractableGrowbed
{
    /// <summary>
    /// Receives click and hold events from a single commodity.
    /// </summary>
    public interface IInteractableCommodityListener
    {
        void onClickCommodity(InteractableCommodity _interactableCommodity);

        void onStartHoldCommodity(InteractableCommodity _interactableCommodity);

        void onCancelHoldCommodity(InteractableCommodity _interactableCommodity);

        void onPerformHoldCommodity(InteractableCommodity _interactableCommodity);

        /// <summary>
        /// Reports hold progress as a normalized value.
        /// </summary>
        void onUpdateHoldCommodity(InteractableCommodity _interactableCommodity, float _normalizedPercentage);
    }
}
