/*
 * Payment kinds; None is 0, CreditCard 1 and Money 2.
 */
namespace Aquaponics.Payment
{
    public enum EPaymentType
    {
        None,
        CreditCard,
        Money
    }
}
