/*
 * Told when a dock's rack changes, receiving the previous and the new rack object.
 */
namespace Aquaponics.Rack
{
    public interface IRackDockChangedListener
    {
        void onRackDockRackObjectChanged(IRackObject _prevRackObject, IRackObject _newRackObject);
    }

}
