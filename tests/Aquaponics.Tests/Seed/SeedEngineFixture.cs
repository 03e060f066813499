using System;
using System.IO;
using Quantum.Core.Data.Transient;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Tests.SeedModules
{
    /// <summary>
    /// Each test starts from an empty engine and transient registries, with its own data folder.
    /// The engine is static, so these tests share the "Engine" collection and never run at once.
    /// </summary>
    public abstract class SeedEngineFixture : IDisposable
    {
        protected readonly string dataPath;

        protected SeedEngineFixture()
        {
            EngineLoop.Reset();
            EngineLoop.Init();
            BaseTransient.destroyAllInstances();
            // The input maps and the cursor are process-wide, as in a fresh start of the program.
            InputSystemFeed.reset();
            InputManager.Player.Enable();
            InputManager.UI.Enable();
            InputManager.Cashier.Enable();
            InputManager.CreditCard.Enable();
            InputManager.Camera.Enable();
            InputManager.Item.Enable();
            InputManager.DebugMode.Enable();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            dataPath = Path.Combine(Path.GetTempPath(), "aquaponics-seed-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = dataPath;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            BaseTransient.destroyAllInstances();
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
        }
    }
}
