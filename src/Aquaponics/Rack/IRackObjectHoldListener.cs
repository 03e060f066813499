/*
 * Hold and focus callbacks for racks: a hold can start, update with a float progress value, be
 * performed or be cancelled, each with its interaction type, while focus passes a distance and
 * lost focus only the rack.
 */
using Aquaponics.InteractableSystem;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Inventory.Data;

namespace Aquaponics.Rack
{
    public interface IRackObjectHoldListener
    {
        void onStartHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType);

        void onCancelHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType);

        void onPerformHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType);

        void onUpdateHoldRackObject(IRackObject _rackObject, EInteractionType _interactionType, float _normalizedPercentage);

        void onFocusRackObject(IRackObject _rackObject, float _distance);

        void onLostFocusRackObject(IRackObject _rackObject);
    }
}
