using Newtonsoft.Json.Linq;

namespace Quantum.Seed.Modules.SaveLoad
{
    /// <summary>
    /// A rule telling whether save data is too old to load.
    /// </summary>
    public abstract class DeprecationConfig
    {
        public abstract bool isDeprecated(JObject _saveData);
    }
}
