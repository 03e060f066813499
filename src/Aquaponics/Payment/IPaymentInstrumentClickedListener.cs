/*
 * Told which payment instrument was clicked; its type and owner are read from it.
 */
namespace Aquaponics.Payment
{
    public interface IPaymentInstrumentClickedListener
    {
        void onPaymentInstrumentClicked(IPaymentInstrument _paymentInstrument);
    }
}
