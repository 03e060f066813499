/*
 * Receives the edited price tag data on submit, or a close that carries no data.
 */
namespace Aquaponics.PriceTag
{
    public interface IListenerEditPriceTag
    {
        void EditPriceTag_OnSubmitted(IPriceTagData _data);
        void EditPriceTag_OnClosed();
    }
}
