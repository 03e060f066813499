/*
 * Adjusts box data and hands the adjusted BoxTransient back as the return value, so callers should
 * use what is returned.
 */
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.Player;
using Aquaponics.StorageSell;
using Mirror;
using Quantum.Seed.Modules.Inventory.Data;

namespace Aquaponics.Box
{
    public interface IBoxMediator
    {
        BoxTransient modifyBoxTransientData(BoxTransient _boxTransient);
    }
}
