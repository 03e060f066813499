using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Seed.Modules.SaveLoad
{
    /// <summary>
    /// Saves and loads the tracked transients, one JSON file per slot under the persistent data
    /// path: {"version": 3, "transients": {"&lt;type&gt;": [&lt;instance&gt;, ...], ...}}. Types that
    /// skip save/load are left out.
    /// </summary>
    public class SaveLoadModule : MonoObject
    {
        private const string DEFAULT_SLOT = "default";
        private const int SAVE_VERSION = 3;

        private const string VERSION_KEY = "version";
        private const string TRANSIENTS_KEY = "transients";

        private readonly List<DeprecationConfig> deprecationConfigs = new List<DeprecationConfig>();

        /// <summary>
        /// Raised with the save data before the transients are rebuilt.
        /// </summary>
        public event Action<JObject> OnBeforeLoad;

        /// <summary>
        /// Raised with the save data once the transients are rebuilt.
        /// </summary>
        public event Action<JObject> OnAfterLoad;

        public void addDeprecationConfig(DeprecationConfig _config)
        {
            deprecationConfigs.Add(_config);
        }

        public bool isSaveDataExists(string _slot)
        {
            return File.Exists(getFilePath(_slot));
        }

        /// <summary>
        /// True when the slot's data can't be read or a deprecation config rejects it; false when
        /// there is none.
        /// </summary>
        public bool isSaveDataDeprecated(string _slot)
        {
            if (!isSaveDataExists(_slot))
            {
                return false;
            }
            JObject saveData = readSaveData(_slot);
            return saveData == null || deprecationConfigs.Exists(_config => _config.isDeprecated(saveData));
        }

        public void save(string _slot)
        {
            JObject transients = new JObject();
            foreach (Type type in BaseTransient.getTrackedTypes())
            {
                JArray instances = new JArray();
                foreach (ITransient transient in BaseTransient.getInstances(type))
                {
                    BaseTransient baseTransient = (BaseTransient)transient;
                    if (!baseTransient.skipSaveLoad)
                    {
                        instances.Add(baseTransient.toSaveJson());
                    }
                }
                if (instances.Count > 0)
                {
                    transients[type.FullName] = instances;
                }
            }
            JObject saveData = new JObject
            {
                [VERSION_KEY] = SAVE_VERSION,
                [TRANSIENTS_KEY] = transients
            };
            string path = getFilePath(_slot);
            string tempPath = path + ".tmp";
            File.WriteAllText(tempPath, saveData.ToString(Formatting.Indented));
            File.Move(tempPath, path, true);
        }

        public void load()
        {
            load(DEFAULT_SLOT);
        }

        /// <summary>
        /// OnBeforeLoad, then every saved transient is rebuilt in saved order, then OnAfterLoad.
        /// A slot with no data rebuilds nothing, and both events still run.
        /// </summary>
        public void load(string _slot)
        {
            JObject saveData = isSaveDataExists(_slot) ? readSaveData(_slot) : null;
            if (saveData == null)
            {
                Debug.Log("[SaveLoad] no save data to load in slot " + _slot);
                saveData = new JObject();
            }
            OnBeforeLoad?.Invoke(saveData);
            if (saveData[TRANSIENTS_KEY] is JObject transients)
            {
                foreach (JProperty entry in transients.Properties())
                {
                    Type type = BaseTransient.findType(entry.Name);
                    if (type == null)
                    {
                        Debug.LogWarning("[SaveLoad] unknown transient type " + entry.Name + " is skipped");
                        continue;
                    }
                    foreach (JToken instance in entry.Value)
                    {
                        BaseTransient.loadTransient(type, (JObject)instance);
                    }
                }
            }
            OnAfterLoad?.Invoke(saveData);
        }

        private static string getFilePath(string _slot)
        {
            return Path.Combine(Application.persistentDataPath, "save-" + _slot + ".json");
        }

        /// <summary>
        /// Null when the file is not a JSON object.
        /// </summary>
        private static JObject readSaveData(string _slot)
        {
            try
            {
                return JObject.Parse(File.ReadAllText(getFilePath(_slot)));
            }
            catch (JsonReaderException exception)
            {
                Debug.LogWarning("[SaveLoad] slot " + _slot + " can't be read: " + exception.Message);
                return null;
            }
        }
    }
}
