using Hydroponic.EmployeeSystem;
using System.Collections.Generic;

namespace Aquaponics.Player
{
    /// <summary>
    /// This class is to manage the Player's gameplay and influence it based on user inputs.
    /// The usage to communicate to the player is to implement the logic based on the interface.
    /// </summary>
    public interface IHFSPlayerManager : Quantum.Seed.Modules.Player.IPlayerManager
    {
        public int getMoney();
        /// <summary>
        /// This sets the balance outright, while updateMoney adds a signed amount.
        /// </summary>
        public void setMoney(int _money);
        /// <summary>
        /// General-change subscribers are kept apart from money subscribers, so frequent money
        /// updates need not wake every listener.
        /// </summary>
        public void subscribe(IHFSPlayerManagerSubscriber _subscriber);
        public void unsubscribe(IHFSPlayerManagerSubscriber _subscriber);
        public void subscribeMoneyUpdate(IHFSPlayerMoneySubscriber _subscriber);
        public void unsubscribeMoneyUpdate(IHFSPlayerMoneySubscriber _subscriber);
        /// <summary>
        /// _addedMoney may be negative to spend money.
        /// </summary>
        public void updateMoney(int _addedMoney);
        public void setLastSellingPrice(int _commodityPersistentId, int _price);
        public int getLastSellingPrice(int _commodityPersistentId);
        public bool isStoreOpen();
        public void setStoreOpen(bool _open);
        public bool isStoreSignOpen();
        public void setStoreSignOpen(bool _open);
        public List<EEmployeeFarmerStats> getEmployeePrioritizeStats(int _employeePersistentId);
        /// <summary>
        /// Indices of the two lists correspond, as in the offline data contract.
        /// </summary>
        public void setEmployeePrioritizeStats(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities);
        public List<bool> getEmployeeActivePriorities(int _employeePersistentId);
    }
}
