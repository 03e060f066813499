/*
 * Receives the finished sale as an ISalesTransient once the cashier submit completes.
 */
using Aquaponics.Cashier.CashierMachine;

namespace Aquaponics.Cashier
{
    public interface IListenerCashierCompleteSubmit
    {
        void onCashierCompleteSubmit(ISalesTransient _salesData);
    }
}
