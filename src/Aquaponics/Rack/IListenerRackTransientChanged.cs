/*
 * Notified with a rack's carrier transient and the rack it belongs to.
 */
using Quantum.Seed.Modules.Inventory.Data;

namespace Aquaponics.Rack
{
    public interface IListenerRackTransientChanged
    {
        void onRackTransientChanged(ICarrierTransient _transient, IRackObject _rack);
    }
}
