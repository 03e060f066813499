/*
 * Click callback that passes back the price tag object that was clicked.
 */
namespace Aquaponics.PriceTag
{
    public interface IPriceTagObjectClicked
    {
        void onPriceTagObjectClicked(IPriceTagObject _priceTagObject);
    }
}
