/*
 * Rack mediator: answers whether a rack may be filled or held, hears pick-ups and drops, and
 * inherits every hold and focus callback.
 */
namespace Aquaponics.Rack
{
    public interface IRackManagerMediator : IRackObjectHoldListener
    {
        bool isCanFillRackShelf(IRackObject _rackObject);
        bool isCanHoldRack(IRackObject _rackObject);
        void onRackPickedUp(IRackObject _rackObject);
        void onRackDropped(IRackObject _rackObject);
    }

}
