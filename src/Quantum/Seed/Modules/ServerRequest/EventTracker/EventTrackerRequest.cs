using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Quantum.Seed.Modules.ServerRequest.EventTracker
{
    /// <summary>
    /// Sends one tracked event to the service's "track" endpoint.
    /// </summary>
    public static class EventTrackerRequest
    {
        private static bool failureLogged;

        /// <summary>
        /// The first failure is logged once; each one reaches _onFail with the event's body.
        /// </summary>
        public static void send(JObject _body, Action<JObject> _onFail)
        {
            ServerRequestClient.post("track", _body, null, _reason =>
            {
                if (!failureLogged)
                {
                    failureLogged = true;
                    Debug.Log("[Tracker] events are not delivered: " + _reason);
                }
                _onFail?.Invoke(_body);
            });
        }
    }
}
