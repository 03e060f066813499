/*
 * NPC task states in declared order, from 0 (None) to 8 (GoingToReturnBag).
 */
namespace Aquaponics.Npc
{
    public enum ENpcState
    {
        None,
        GoingToRakBag,
        GoingToRak,
        GoingToCashier,
        QueueInCashier,
        WaitPayment,
        GoingToPickupShoppingPoint,
        GoingToRemove,
        GoingToReturnBag
    }
}
