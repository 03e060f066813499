/*
 * Receives the changed carrier transient together with the box whose data it is.
 */
using Quantum.Seed.Modules.Inventory.Data;

namespace Aquaponics.Box
{
    public interface IListenerBoxTransientChanged
    {
        void onBoxTransientChanged(ICarrierTransient _transient, IBoxObject _boxObject);
    }
}
