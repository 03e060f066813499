using System.Linq;
using Aquaponics.Tests.Game;
using System.Reflection;
using Mirror;
using Quantum.Seed.Modules.Player;
using TMPro;
using UnityEngine;

namespace Aquaponics.Tests.SandboxScene
{
    /// <summary>
    /// The program started on the sandbox test scene (--scene Main), seeded so a run repeats.
    /// </summary>
    public abstract class SandboxFixture : GameFixture, System.IDisposable
    {
        /// <summary>
        /// Main subscribes to the static local-player event and never leaves it (its scene is the
        /// program's only one); a later test's player must not reach this test's Main.
        /// </summary>
        public new void Dispose()
        {
            FieldInfo field = typeof(OnlinePlayerLogic).GetField(nameof(OnlinePlayerLogic.Client_OnStartLocalPlayer), BindingFlags.NonPublic | BindingFlags.Static);
            System.Delegate handlers = (System.Delegate)field.GetValue(null);
            foreach (System.Delegate handler in handlers?.GetInvocationList() ?? new System.Delegate[0])
            {
                if (handler.Target is global::Sandbox.DataRelation.Main)
                {
                    handlers = System.Delegate.Remove(handlers, handler);
                }
            }
            field.SetValue(null, handlers);
            base.Dispose();
        }

        /// <summary>Starts the scene: Main loads the save slot, the player and the network manager.</summary>
        protected void bootSandbox(string _scene = Host.Scenes.SANDBOX)
        {
            Random.InitState(1);
            player = new Host.Player();
            player.start(_scene);
            run("wait 0.5");
        }

        /// <summary>Starts the scene and hosts (Z): the scene's objects and the local player spawn.</summary>
        protected void hostSandbox(string _scene = Host.Scenes.SANDBOX)
        {
            bootSandbox(_scene);
            run("key Z");
            run("wait 0.5");
        }

        protected static GameObject localPlayer()
        {
            return NetworkClient.localPlayer.gameObject;
        }

        /// <summary>The text of the first live object by that name.</summary>
        protected static string text(string _name)
        {
            return Object.FindObjectsOfType<TMP_Text>().First(t => t.name == _name).text;
        }
    }
}
