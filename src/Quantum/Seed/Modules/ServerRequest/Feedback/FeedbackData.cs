/*
 * Holds one player feedback as given to the constructor and builds the JSON body that
 * FeedbackModule posts, after adding the game version to it.
 */
using Newtonsoft.Json.Linq;

namespace Quantum.Seed.Modules.ServerRequest.Feedback
{
    /// <summary>
    /// One feedback sent by the player.
    /// </summary>
    public class FeedbackData
    {
        private readonly string name;
        private readonly string email;
        private readonly string content;
        private readonly JObject additionalData;

        public FeedbackData(string _name, string _email, string _content, JObject _additionalData)
        {
            name = _name;
            email = _email;
            content = _content;
            additionalData = _additionalData;
        }

        public JObject toJson()
        {
            // A null _additionalData becomes an empty object, so the body always carries a "data"
            // object.
            return new JObject
            {
                ["name"] = name,
                ["email"] = email,
                ["content"] = content,
                ["data"] = additionalData ?? new JObject()
            };
        }
    }
}
