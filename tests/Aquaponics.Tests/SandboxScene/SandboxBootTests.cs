/*
 * Tests the network and save keys of the booted sandbox. Z hosts and spawns the local player, and
 * X renames the player with the on-screen name following. P writes one JSON save file under the
 * data path. Slash tries to join: with no host it fails and hosting still works afterwards, and
 * while already hosting it is skipped.
 */
using System.IO;
using Mirror;
using Quantum.Seed.Facades;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class SandboxBootTests : SandboxFixture
    {
        [Fact]
        public void HostRenameAndSaveOnTheKeys()
        {
            bootSandbox();
            Assert.False(NetworkServer.active);

            run("key Z");
            run("wait 0.5");
            Assert.True(NetworkServer.active);
            Assert.NotNull(NetworkClient.localPlayer);
            string name = Seed.Player.getPlayerName();
            // The trailing newline makes the check match the whole name, not a prefix.
            Assert.Contains("PlayerName: " + name + "\n", text("playerName"));

            run("key X");
            run("wait 0.2");
            Assert.NotEqual(name, Seed.Player.getPlayerName());
            Assert.Contains("PlayerName: " + Seed.Player.getPlayerName() + "\n", text("playerName"));

            // No JSON file exists before the save, and exactly one after.
            Assert.Empty(Directory.GetFiles(dataPath, "*.json", SearchOption.AllDirectories));
            run("key P");
            run("wait 0.1");
            Assert.Single(Directory.GetFiles(dataPath, "*.json", SearchOption.AllDirectories));
        }

        [Fact]
        public void JoinFindsNoHostThenHostingStillWorks()
        {
            bootSandbox();
            run("key Slash");
            run("wait 0.2");
            // The join finds no host, so neither client nor server is left running.
            Assert.False(NetworkClient.active);
            Assert.False(NetworkServer.active);

            run("key Z");
            run("wait 0.2");
            Assert.True(NetworkServer.active);
        }

        [Fact]
        public void TheOriginalHostSkipsJoining()
        {
            hostSandbox();
            run("key Slash");
            run("wait 0.2");
            // The host stays active with its local player after Slash.
            Assert.True(NetworkServer.active);
            Assert.NotNull(NetworkClient.localPlayer);
        }
    }
}
