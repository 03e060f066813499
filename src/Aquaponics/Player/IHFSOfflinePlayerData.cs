/*
 * Extends the offline player data contract with money, a last selling price per commodity
 * persistent id, separate store and store-sign open flags, and per-employee task priorities.
 */
using Hydroponic.EmployeeSystem;
using Quantum.Seed.Modules.Player.Data;
using System.Collections.Generic;

namespace Aquaponics.Player
{
    public interface IHFSOfflinePlayerData : IOfflinePlayerData
    {
        public int getMoney();
        public void setMoney(int _money);
        public void setLastSellingPrice(int _commodityPersistentId, int _price);
        public int getLastSellingPrice(int _commodityPersistentId);
        public bool isStoreOpen();
        public void setStoreOpen(bool _open);
        public bool isStoreSignOpen();
        public void setStoreSignOpen(bool _open);
        /// <summary>
        /// Stats and their active flags are written together in one call but read back through two
        /// separate getters below.
        /// </summary>
        public void setEmployeePrioritizeStats(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities);
        public List<EEmployeeFarmerStats> getEmployeePrioritizeStats(int _employeePersistentId);
        public List<bool> getEmployeeActivePriorities(int _employeePersistentId);
    }
}
