/*
 * Told when the given-money area is clicked, receiving that area itself.
 */
namespace Aquaponics.Cashier.CashierMachine
{
    public interface IInteractableGivenMoneyListerner
    {
        void onGivenMoneyClicked(IInteractableGivenMoney _interactableGivenMoney);
    }
}
