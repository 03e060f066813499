/*
 * Writes a list holding a player data record and a null through the generated network writers,
 * clears the local records as a fresh client would have none, and reads the list back. The copy
 * must be a new object with the same id and fields, except the net id, and it must be registered
 * as the first record of its type.
 */
using System.Collections.Generic;
using Aquaponics.Player;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.PlayerModule
{
    public class PlayerDataNetworkCodeTests : PlayerHostFixture
    {
        [Fact]
        public void OnlinePlayerDataTravelsThroughTheGeneratedWritersAndReaders()
        {
            // The game assembly's startup methods are run before any transient is made, written or
            // read.
            EngineLoop.RunStartupMethods(typeof(ConstantGame).Assembly);
            HFSOnlinePlayerData sent = Transient<HFSOnlinePlayerData>.make(new JObject
            {
                ["player_name"] = "Ana",
                ["uuid"] = "u-1",
                ["money"] = 640,
            });
            // Only item 12 gets a last selling price, here 30; item 13, left unset, reads back as
            // -1 on the copy.
            sent.setLastSellingPrice(12, 30);
            sent.setNetId(7);

            NetworkWriter writer = new NetworkWriter();
            // The null element checks that an empty slot travels as null and keeps its place in
            // the list.
            writer.Write(new List<ITransient> { sent, null });
            // A client has no copy yet: the record is registered there from the bytes alone.
            Transient<HFSOnlinePlayerData>.destroyInstances();
            List<ITransient> received = new NetworkReader(writer.ToArraySegment()).Read<List<ITransient>>();

            Assert.Equal(2, received.Count);
            Assert.Null(received[1]);
            HFSOnlinePlayerData copy = Assert.IsType<HFSOnlinePlayerData>(received[0]);
            // The reader builds a new object, not the sent one, and it keeps the sender's id.
            Assert.NotSame(sent, copy);
            Assert.Equal(sent.getId(), copy.getId());
            Assert.Equal("Ana", copy.getPlayerName());
            Assert.Equal("u-1", copy.getUuid());
            Assert.Equal(640, copy.getMoney());
            Assert.Equal(30, copy.getLastSellingPrice(12));
            Assert.Equal(-1, copy.getLastSellingPrice(13));
            // The net id stays with the sender: it is not a multiplayer key.
            Assert.Equal(0u, copy.getNetId());
            // The received record is registered, so it becomes the first instance of its type
            // after the clear.
            Assert.Same(copy, Transient<HFSOnlinePlayerData>.first());
        }
    }
}
