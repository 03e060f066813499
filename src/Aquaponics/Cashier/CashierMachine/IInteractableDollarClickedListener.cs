/*
 * Told which dollar was clicked; the nominal is read from that dollar through getNominal.
 */
namespace Aquaponics.Cashier.CashierMachine
{
    public interface IInteractableDollarClickedListener
    {
        void onDollarClicked(IInteractableDollar _interactableDollar);
    }
}
