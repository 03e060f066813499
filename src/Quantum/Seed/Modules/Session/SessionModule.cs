using System;
using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.Session
{
    /// <summary>
    /// A play session: start() opens a new one, whose id tags the tracked events.
    /// </summary>
    public class SessionModule : MonoObject
    {
        private string sessionId;

        public void start()
        {
            sessionId = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Empty until start() is called.
        /// </summary>
        public string getSessionId()
        {
            return sessionId ?? "";
        }
    }
}
