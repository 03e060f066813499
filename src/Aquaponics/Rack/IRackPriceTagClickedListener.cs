/*
 * Told which rack's price tag was clicked.
 */
using Aquaponics.InteractableSystem;

namespace Aquaponics.Rack
{
    public interface IRackPriceTagClickedListener
    {
        public void onRackPriceTagClicked(IRackObject _rackObject);
    }
}
