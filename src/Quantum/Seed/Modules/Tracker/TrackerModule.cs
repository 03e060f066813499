using System;
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using Quantum.Seed.Data.Trackers;
using Quantum.Seed.Modules.ServerRequest.EventTracker;

namespace Quantum.Seed.Modules.Tracker
{
    /// <summary>
    /// Tracks game events: each is sent with its data, the session and the version.
    /// </summary>
    public class TrackerModule : MonoObject
    {
        /// <summary>
        /// Sends without waiting; a send that fails reaches _onFail with the event's body.
        /// </summary>
        public void track(Enum _key, JObject _data = null, Action<JObject> _onFail = null, EnumFormatter _formatter = EnumFormatter.NONE)
        {
            JObject body = new JObject
            {
                // NONE, the only formatter, keeps the enum name.
                ["event"] = _key.ToString(),
                ["data"] = _data != null ? _data.DeepClone() : new JObject(),
                ["session"] = Facades.Seed.Session != null ? Facades.Seed.Session.getSessionId() : "",
                ["version"] = Facades.Seed.Version.getVersion(),
                ["time"] = DateTime.UtcNow.ToString("o")
            };
            EventTrackerRequest.send(body, _onFail);
        }
    }
}
