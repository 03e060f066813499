/*
 * Marks save data as deprecated when its "version" field is below 3. A save with no version field
 * counts as version 1, so it is deprecated too.
 */
using Quantum.Seed.Modules.SaveLoad;
using Newtonsoft.Json.Linq;

namespace Aquaponics.SaveLoad
{
    public class EarlyAccessDeprecationConfig : DeprecationConfig
    {
        private const string GameVersionKey = "version";

        public override bool isDeprecated(JObject _saveData)
        {
            return getGameVersionFromSaveData(_saveData) < 3;
        }

        private int getGameVersionFromSaveData(JObject _saveData)
        {
            JToken versionToken = _saveData[GameVersionKey];
            if (versionToken != null)
            {
                return versionToken.ToObject<int>();
            }
            return 1;
        }
    }
}
