/*
 * Parameterless signal that a cashier object submitted payment; any sale data must be fetched
 * elsewhere.
 */
using UnityEngine;

namespace Aquaponics.Cashier
{
    public interface IListenerCashierObjectSubmitPayment
    {
        void onCashierObjectSubmitPayment();
    }
}
