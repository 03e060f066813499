/*
 * Receives cash-machine input: a reset, a submit, and each dollar click with its nominal as an
 * int.
 */
namespace Aquaponics.Cashier.CashierMachine
{
    public interface ICashierMachineInputListener
    {
        void cashierMachine_OnResetGiven();

        void cashierMachine_OnSubmit();

        void cashierMachine_OnDollarClicked(int _nominal);
    }
}
