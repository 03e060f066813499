/*
 * Clickable price tag in the scene: toggles clicking and its collider, shows title, price and
 * special flag, and reports clicks to a set listener.
 */
namespace Aquaponics.PriceTag
{
    public interface IPriceTagObject
    {
        void setActiveClickable(bool _value);
        void setEnableCollider(bool _value);
        void setPriceTag(string _title, int _price, bool _isSpecial);
        void setPriceTagObjectClickedListener(IPriceTagObjectClicked _listenerClicked);
    }
}
