/*
 * Drives developer keys in the booted sandbox. F7 and F8 each save one screenshot file, one of
 * them ending in "-clean.png". Pressing F2 and F3 together toggles the Quantum Console, and its
 * rennovia-test command answers differently when inactive and when active. The output helper
 * captures what one command prints.
 */
using System;
using System.IO;
using System.Linq;
using QFSW.QC;
using RENNOVIA.Screenshot;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class DevToolsTests : SandboxFixture
    {
        /// <summary>What the program prints while the command runs.</summary>
        private string output(string _line)
        {
            // The previous writer is kept and restored in finally, so a failing command cannot
            // leave Console redirected for later tests.
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                run(_line);
            }
            finally
            {
                Console.SetOut(console);
            }
            return captured.ToString();
        }

        [Fact]
        public void F7AndF8WriteAFileEach()
        {
            bootSandbox();
            string folder = ScreenshotManager.SCREENSHOTS_FILE_PATH;
            // Files already present are recorded so only new ones count; the folder may not exist
            // before the first screenshot.
            string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            run("key F7");
            run("key F8");
            string[] added = Directory.GetFiles(folder).Except(before).ToArray();
            try
            {
                Assert.Equal(2, added.Length);
                Assert.Single(added, f => f.EndsWith("-clean.png"));
            }
            finally
            {
                // Deletes only the files this test made, even when an assertion fails.
                Array.ForEach(added, File.Delete);
            }
        }

        [Fact]
        public void F2WithF3TogglesTheConsoleThatRunsRennoviaTest()
        {
            bootSandbox();
            QuantumConsole console = UnityEngine.Object.FindObjectOfType<QuantumConsole>();
            // While the console is inactive it refuses the command.
            Assert.Contains("Quantum Console is not active", output("console rennovia-test"));
            run("key F2+F3");
            Assert.True(console.IsActive);
            Assert.Contains("Test Dev Mode Manager", output("console rennovia-test"));
            run("key F2+F3");
            Assert.False(console.IsActive);
        }

        [Fact]
        public void OneKeyAloneDoesNotToggleTheConsole()
        {
            bootSandbox();
            // Pressing the keys one at a time is not the chord, so the console stays inactive.
            run("key F2");
            run("key F3");
            Assert.False(UnityEngine.Object.FindObjectOfType<QuantumConsole>().IsActive);
        }
    }
}
