using Newtonsoft.Json.Linq;

namespace Quantum.Utils
{
    public static class JObjectExtension
    {
        /// <summary>
        /// The value at the key as T, or the default when the key is missing or null.
        /// </summary>
        public static T get<T>(this JObject _object, string _key, T _default)
        {
            JToken token = _object?[_key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return _default;
            }
            return token.ToObject<T>();
        }
    }
}
