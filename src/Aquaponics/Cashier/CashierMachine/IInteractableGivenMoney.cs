/*
 * The given-money area: it shows an int amount as text, toggles its visibility and offers a
 * Transform container for dollar units.
 */
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public interface IInteractableGivenMoney
    {
        void setGivenMoneyText(int _nominal);

        void setActiveGivenMoney(bool _value);
        
        Transform getDollarContainer();
    }
}
