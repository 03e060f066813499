/*
 * Extends the online player data contract with money and a last selling price kept per commodity
 * persistent id.
 */
using Quantum.Seed.Modules.Player.Data;

namespace Aquaponics.Player
{
    public interface IHFSOnlinePlayerData : IOnlinePlayerData
    {
        public int getMoney();
        public void setMoney(int _money);
        public void setLastSellingPrice(int _commodityPersistentId, int _price);
        public int getLastSellingPrice(int _commodityPersistentId);
    }
}
