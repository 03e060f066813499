using System;
using System.IO;
using Quantum.Core.Data.Transient;
using UnityEngine;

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
            BaseTransient.destroyAllInstances();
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
