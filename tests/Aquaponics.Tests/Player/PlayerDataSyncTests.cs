/*
 * Checks that a player name and money change reach the local player only on the next engine step,
 * and only once. The changes are written through the Seed player facade. The name shows up in the
 * world-space text and the balance reaches the HFS player manager's subscribers. The fixture loads
 * Seed and the player data, then builds a network scene whose player prefab also carries
 * PlayerInfoMessage. The test subscribes, loads the network manager and starts the host before the
 * first step.
 */
using System.Collections.Generic;
using Aquaponics.Player;
using Mirror;
using Sandbox.DataRelation;
using TMPro;
using UnityEngine;
using Xunit;
using Host;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.PlayerModule
{
    public class PlayerDataSyncTests : PlayerHostFixture
    {
        /// <summary>
        /// Records the balance read from the manager at each change notification, so both the
        /// number of notifications and their values can be checked.
        /// </summary>
        private class ChangeSubscriber : IHFSPlayerManagerSubscriber
        {
            public readonly List<int> balances = new List<int>();

            public void onHFSPlayerManagerChanged(IHFSPlayerManager _playerManager)
            {
                balances.Add(_playerManager.getMoney());
            }
        }

        [Fact]
        public void PlayerDataSyncVarHookShowsTheNewNameAndBringsTheBalanceBackToThePlayerManager()
        {
            loadSeedAndPlayer();
            buildNetworkScene(_prefab => SceneKit.Add<PlayerInfoMessage>(_prefab));
            ChangeSubscriber subscriber = new ChangeSubscriber();
            SeedFacade.Player.toHFS().subscribe(subscriber);
            SeedFacade.NetworkManager.load();
            SeedFacade.NetworkManager.startHost();
            // Passing true also finds the text on an inactive child object.
            TMP_Text worldText = SeedFacade.NetworkManager.getLocalPlayer().GetComponentInChildren<TMP_Text>(true);
            EngineLoop.Step();
            Assert.Contains("PlayerName: " + SystemInfo.deviceName, worldText.text);
            // Startup notifications are dropped, so only those caused by the two writes below are
            // counted.
            subscriber.balances.Clear();

            SeedFacade.Player.setPlayerName("Farmer Ana");
            SeedFacade.Player.toHFS().updateMoney(250);
            // The hook runs when the loop sees the changed SyncVar, not at the write.
            Assert.DoesNotContain("Farmer Ana", worldText.text);
            Assert.Empty(subscriber.balances);

            EngineLoop.Step();
            Assert.Contains("PlayerName: Farmer Ana", worldText.text);
            // The balance is the starting 500 plus 250, reported in a single notification for both
            // writes.
            Assert.Equal(new List<int> { 750 }, subscriber.balances);
            EngineLoop.Step();
            // A step with no new write raises no further notification.
            Assert.Single(subscriber.balances);
        }
    }
}
