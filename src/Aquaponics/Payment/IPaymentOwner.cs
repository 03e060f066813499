namespace Aquaponics.Payment
{
    /// <summary>
    /// Who carries a payment instrument (a customer).
    /// </summary>
    public interface IPaymentOwner
    {
    }
}
