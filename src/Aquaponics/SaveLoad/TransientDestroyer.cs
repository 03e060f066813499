/*
 * Clears every cached instance of each listed saved transient type, and the daily report manager's
 * instance, so a load starts from an empty state. LoadDataMain calls it just before the save is
 * loaded.
 */
using Quantum.Core.Data.Transient;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Box.Data;
using Aquaponics.Cashier;
using Aquaponics.Character;
using Aquaponics.Clock;
using Aquaponics.Commodity;
using Aquaponics.ConstructionSystem;
using Aquaponics.Npc.Data;
using Aquaponics.Player;
using Aquaponics.Queue;
using Quantum.Seed.Modules.Player.Data;
using Aquaponics.Rack.Data;
using Quantum.Seed.Modules.PlotTree;
using Nutrient;
using Aquaponics.UnlockSystem;
using Hydroponic.DailyReport;
using Hydroponic.EmployeeSystem;

namespace Aquaponics.SaveLoad
{
    public class TransientDestroyer
    {
        public static void destroyAllSavedTransients()
        {
            #region Default
            // Player data in both offline and online forms, each with its own HFS variant.
            Transient<OfflinePlayerData>.destroyInstances();
            Transient<HFSOfflinePlayerData>.destroyInstances();
            Transient<OnlinePlayerData>.destroyInstances();
            Transient<HFSOnlinePlayerData>.destroyInstances();
            #endregion

            #region HFS
            // This covers the gameplay transients: racks, boxes, sales, queue, NPCs, equipment,
            // commodities, unlocks, construction, plot trees, growbeds, clock, daily metrics,
            // nutrients and employees.
            Transient<RackTransient>.destroyInstances();
            Transient<BoxTransient>.destroyInstances();
            Transient<SalesTransient>.destroyInstances();
            Transient<QueueTransient>.destroyInstances();
            // A transient type not listed here is not cleared by this method.
            Transient<NpcTransient>.destroyInstances();
            Transient<EquipmentTransient>.destroyInstances();
            Transient<CommoditySellTransient>.destroyInstances();
            Transient<CommodityTransient>.destroyInstances();
            Transient<UnlockTransient>.destroyInstances();
            Transient<ConstructionItemTransient>.destroyInstances();
            Transient<ConstructionStepTransient>.destroyInstances();
            Transient<PlotNodeTransient>.destroyInstances();
            Transient<PlotTreeTransient>.destroyInstances();
            Transient<AquaponicsGrowbedTransient>.destroyInstances();
            Transient<ClockTransient>.destroyInstances();
            Transient<DailyMetricTransient>.destroyInstances();
            Transient<NutrientTransient>.destroyInstances();
            Transient<EmployeeTransient>.destroyInstances();
            Transient<EmployeeActionTransient>.destroyInstances();
            Transient<EmployeeManagerTransient>.destroyInstances();
            // The daily report manager is reset through its own static method rather than through
            // the transient cache.
            DailyReportManager.destroyInstance();
            #endregion
        }
    }
}
