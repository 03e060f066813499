/*
 * A clickable dollar note with an int nominal that can spawn a unit and return that unit's
 * Transform.
 */
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public interface IInteractableDollar
    {
        int getNominal();
        
        Transform spawnDollarUnit();
    }
}
