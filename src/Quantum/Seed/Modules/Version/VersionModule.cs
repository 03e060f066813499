using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.Version
{
    /// <summary>
    /// The build's version and edition. This build is the demo edition; nothing switches it.
    /// </summary>
    public class VersionModule : MonoObject
    {
        private const string VERSION = "0.3.0";

        public string getVersion()
        {
            return "v" + VERSION + " Demo";
        }

        public bool isDemoVersion()
        {
            return true;
        }
    }
}
