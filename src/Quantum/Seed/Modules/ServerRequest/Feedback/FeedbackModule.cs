using System;
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Seed.Modules.ServerRequest.Feedback
{
    /// <summary>
    /// Sends the player's feedback to the service's "feedback" endpoint.
    /// </summary>
    public class FeedbackModule : MonoObject
    {
        /// <summary>
        /// Answers later, on the main loop: _onSuccess when the service took it, else _onFail.
        /// </summary>
        public void send(string _name, string _email, string _content, JObject _additionalData = null, Action<FeedbackData> _onSuccess = null, Action<FeedbackData> _onFail = null)
        {
            FeedbackData feedbackData = new FeedbackData(_name, _email, _content, _additionalData);
            JObject body = feedbackData.toJson();
            body["version"] = Facades.Seed.Version.getVersion();
            ServerRequestClient.post("feedback", body, () => _onSuccess?.Invoke(feedbackData), _reason =>
            {
                Debug.Log("[Feedback] not sent: " + _reason);
                _onFail?.Invoke(feedbackData);
            });
        }
    }
}
