/*
 * Card-machine input: a submit, and numpad entries passed as a string amount rather than a number.
 */
namespace Aquaponics.Cashier.CreditCardMachine
{
    public interface ICreditCardMachineInputListener
    {
        void CreditCardMachine_OnSubmit();

        void CreditCardMachine_OnNumpadClicked(string _combinedAmount);
    }
}
