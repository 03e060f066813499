/*
 * Tests LocalInventorySystem and PlayerBag on a one-connection Mirror host. The constructor starts
 * a listening server and a host client. Each test spawns an inventory owned by the local
 * connection. Every server and client add, update and remove event is logged as text in one list,
 * so both the events and their order can be asserted. Dispose shuts the server and client down
 * before the base cleanup.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Tests.SeedModules;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Sandbox.DataRelation.CoopKilling;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxModules
{
    /// <summary>
    /// Inventories spawned on a host: each change raises the server event, then the client event.
    /// </summary>
    public class InventoryTests : SeedEngineFixture, IDisposable
    {
        /// <summary>
        /// Holds "side action id" strings in the order handlers fire; xUnit builds a new instance
        /// per test, so each test starts with an empty log.
        /// </summary>
        private readonly List<string> events = new List<string>();

        public InventoryTests()
        {
            // Listen(1) allows a single connection, the host client, which ConnectHost joins
            // in-process; Ready lets spawned objects reach that client.
            NetworkServer.Listen(1);
            NetworkClient.ConnectHost();
            NetworkClient.Ready();
        }

        /// <summary>
        /// The class re-declares IDisposable, so this method is the one xUnit calls, and it must
        /// call base.Dispose itself.
        /// </summary>
        public new void Dispose()
        {
            NetworkServer.Shutdown();
            NetworkClient.Shutdown();
            base.Dispose();
        }

        private T spawnInventory<T>() where T : LocalInventorySystem
        {
            GameObject gameObject = new GameObject(typeof(T).Name);
            gameObject.AddComponent<NetworkIdentity>();
            T inventory = gameObject.AddComponent<T>();
            // Spawning with the local connection gives the host client authority, which
            // PlayerBag's client events depend on.
            NetworkServer.Spawn(gameObject, NetworkServer.localConnection);
            // Handlers are attached after Spawn, so nothing raised during spawning is logged.
            inventory.Server_OnAdd += _item => events.Add("server add " + _item.getId());
            inventory.Server_OnUpdate += _item => events.Add("server update " + _item.getId());
            inventory.Server_OnRemove += _item => events.Add("server remove " + _item.getId());
            inventory.Client_OnAdd += _item => events.Add("client add " + _item.getId());
            inventory.Client_OnUpdate += _item => events.Add("client update " + _item.getId());
            inventory.Client_OnRemove += _item => events.Add("client remove " + _item.getId());
            return inventory;
        }

        [Fact]
        public void AddKeepsTheItemOnceAndRaisesServerThenClientEvents()
        {
            LocalInventorySystem inventory = spawnInventory<LocalInventorySystem>();
            Growbed growbed = Growbed.make();

            inventory.add(growbed, true);
            // The second add keeps a single stored entry yet raises both events again.
            inventory.add(growbed, true);

            Assert.Same(growbed, Assert.Single(inventory.getItems()));
            Assert.Equal(new[] { "server add 1", "client add 1", "server add 1", "client add 1" }, events);
        }

        [Fact]
        public void UpdateReplacesTheStoredItemWithTheSameIdAndRaisesBothEvents()
        {
            LocalInventorySystem inventory = spawnInventory<LocalInventorySystem>();
            Growbed growbed = Growbed.make();
            inventory.add(growbed);
            events.Clear();

            // changeInstanceReference yields another object with the same id; update swaps it in
            // by id and returns it.
            ITransient copy = growbed.changeInstanceReference();
            ITransient stored = inventory.update(copy, true);

            Assert.Same(copy, stored);
            Assert.Same(copy, Assert.Single(inventory.getItems()));
            Assert.Equal(new[] { "server update 1", "client update 1" }, events);
            // A Growbed with a new id has no stored match, so update returns null.
            Assert.Null(inventory.update(Growbed.make()));
        }

        [Fact]
        public void RemoveDestroysTheItemWithItsRelationsAndRaisesBothEvents()
        {
            LocalInventorySystem inventory = spawnInventory<LocalInventorySystem>();
            Growbed growbed = Growbed.make();
            // The fish is related to the bed; removing the bed destroys both transients, leaving
            // zero of each.
            growbed.addFish(Fish.make());
            inventory.add(growbed);
            events.Clear();

            Assert.True(inventory.remove(growbed));
            // The item is already gone, so the second remove returns false and raises no events.
            Assert.False(inventory.remove(growbed));

            Assert.Empty(inventory.getItems());
            Assert.Equal(0, Growbed.count());
            Assert.Equal(0, Fish.count());
            Assert.Equal(new[] { "server remove 1", "client remove 1" }, events);
        }

        [Fact]
        public void PrivateInventoryTellsOnlyTheOwningClient()
        {
            PlayerBag bag = spawnInventory<PlayerBag>();
            bag.add(Fish.make());

            // Without a client owner, the private bag's second add raises only the server event
            // for fish 2.
            bag.netIdentity.RemoveClientAuthority();
            bag.add(Fish.make());

            Assert.Equal(new[] { "server add 1", "client add 1", "server add 2" }, events);
        }
    }
}
