/*
 * Gets the finished ISalesTransient, the same type that IListenerCashierCompleteSubmit receives.
 */
using Aquaponics.Cashier;
using Aquaponics.Commodity;
using Aquaponics.Payment;

namespace Aquaponics.Market
{
    public interface IPaymentToCashierListener
    {
        void onPaymentCompleted(ISalesTransient _salesData);
    }
}
