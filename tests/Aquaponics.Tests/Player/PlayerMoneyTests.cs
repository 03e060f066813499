/*
 * Checks the HFS player manager's money on a freshly loaded player. The player starts with
 * ConstantPlayerData.INIT_MONEY and the device name. Each updateMoney adds a signed amount,
 * notifies money subscribers and is written to the one saved HFSOfflinePlayerData transient. After
 * the player module unloads, reads return 0 and writes neither save nor notify.
 */
using System.Collections.Generic;
using Aquaponics.Player;
using Quantum.Core.Data.Transient;
using UnityEngine;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.PlayerModule
{
    public class PlayerMoneyTests : PlayerHostFixture
    {
        private class MoneySubscriber : IHFSPlayerMoneySubscriber
        {
            public readonly List<int> balances = new List<int>();

            public void onHFSPlayerMoneyChanged(IHFSPlayerManager _playerManager)
            {
                balances.Add(_playerManager.getMoney());
            }
        }

        [Fact]
        public void NewPlayerGetsFiveHundredAndEachUpdateReachesTheSaveAndTheSubscribers()
        {
            loadSeedAndPlayer();
            IHFSPlayerManager player = SeedFacade.Player.toHFS();

            // No Steam client here: the new player is named after the device.
            Assert.Equal(ConstantPlayerData.INIT_MONEY, player.getMoney());
            Assert.Equal(SystemInfo.deviceName, SeedFacade.Player.getSteamName());

            MoneySubscriber subscriber = new MoneySubscriber();
            player.subscribeMoneyUpdate(subscriber);
            // The same subscriber is added twice, yet the two-entry list below shows one
            // notification per update.
            player.subscribeMoneyUpdate(subscriber);
            player.updateMoney(-620);
            player.updateMoney(1000);

            // No floor: the balance may go below zero.
            Assert.Equal(new List<int> { -120, 880 }, subscriber.balances);
            // Assert.Single also proves only one offline data transient exists; its stored money
            // must match the live balance.
            HFSOfflinePlayerData saved = Assert.Single(Transient<HFSOfflinePlayerData>.getInstances().Values) as HFSOfflinePlayerData;
            Assert.Equal(880, saved.getMoney());

            // After unload the manager neither reads nor writes.
            SeedFacade.Player.unload();
            player.updateMoney(5);
            Assert.Equal(0, player.getMoney());
            Assert.Equal(880, saved.getMoney());
            Assert.Equal(2, subscriber.balances.Count);
        }
    }
}
