/*
 * Starts a Mirror host through the Seed network manager and checks the local player it spawns: its
 * position, its start events, its hidden body, its starting money, and that a second host cannot
 * start. The handlers are attached to static events and are detached in finally, so a failed
 * assertion does not leave them running into later tests.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Player;
using Mirror;
using Quantum.Seed.Modules.Player;
using UnityEngine;
using Xunit;
using SeedFacade = Quantum.Seed.Facades.Seed;

namespace Aquaponics.Tests.PlayerModule
{
    public class HostStartTests : PlayerHostFixture
    {
        [Fact]
        public void StartingTheHostSpawnsTheLocalPlayerAtTheStartPositionAndStartsIt()
        {
            loadSeedAndPlayer();
            buildNetworkScene();
            // These lists collect what each start event passes, so the test can count the calls
            // and check who raised them.
            List<IOnlinePlayer> localStarts = new List<IOnlinePlayer>();
            List<object> clientStarts = new List<object>();
            Action<IOnlinePlayer> onLocalStart = localStarts.Add;
            EventHandler onClientStart = (_sender, _args) => clientStarts.Add(_sender);
            OnlinePlayerLogic.Client_OnStartLocalPlayer += onLocalStart;
            OnlinePlayer.OnClientStarted += onClientStart;
            try
            {
                // Before the host starts, there is no local player.
                Assert.Null(SeedFacade.NetworkManager.getLocalPlayer());
                // The manager is loaded before startHost is called.
                SeedFacade.NetworkManager.load();
                SeedFacade.NetworkManager.startHost();

                NetworkIdentity localPlayer = SeedFacade.NetworkManager.getLocalPlayer();
                Assert.NotNull(localPlayer);
                Assert.True(localPlayer.isLocalPlayer);
                Assert.Equal(START, localPlayer.transform.position);
                OnlinePlayer onlinePlayer = localPlayer.GetComponent<OnlinePlayer>();
                // Assert.Single returns the only element, so this checks there was exactly one
                // local start and that it was for this OnlinePlayer.
                Assert.Same(onlinePlayer, Assert.Single(localStarts));
                // The client start event's sender must be the player's GameObject itself.
                Assert.Same(localPlayer.gameObject, Assert.Single(clientStarts));
                // The local view hides its own body.
                Assert.False(localPlayer.GetComponentInChildren<MeshRenderer>().enabled);
                // The server made the player's online data and the local client filled it.
                IHFSOnlinePlayerData onlineData = onlinePlayer.getPlayerData().toHFS();
                // A new player starts with INIT_MONEY.
                Assert.Equal(ConstantPlayerData.INIT_MONEY, onlineData.getMoney());

                // The port is taken by the running host.
                Assert.Throws<InvalidOperationException>(() => SeedFacade.NetworkManager.startHost());
            }
            finally
            {
                OnlinePlayerLogic.Client_OnStartLocalPlayer -= onLocalStart;
                OnlinePlayer.OnClientStarted -= onClientStart;
            }
        }
    }
}
