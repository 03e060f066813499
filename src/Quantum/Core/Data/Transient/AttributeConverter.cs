/*
 * Converts between stored JSON tokens and typed values, in both directions. toToken turns a value
 * into a token through the shared Unity-struct serializer. convert gives text tokens special
 * handling first, then hands everything else to Json.NET's ToObject.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Turns stored JSON values into typed values. Text cells from TSV files are read leniently:
    /// "1"/"0"/"yes"/"no" as bool, a number or a name as an enum, an empty cell as default(T).
    /// </summary>
    internal static class AttributeConverter
    {
        public static JToken toToken(object _value)
        {
            if (_value == null)
            {
                return JValue.CreateNull();
            }

            if (_value is JToken _token)
            {
                // The token is returned without cloning, so the caller and the store share it.
                return _token;
            }

            return JToken.FromObject(_value, UnityStructJsonConverter.getSerializer());
        }

        public static T convert<T>(JToken _token)
        {
            object _value = convert(typeof(T), _token);
            return _value == null ? default : (T)_value;
        }

        /// <summary>
        /// The token as a value of the given type; null for a missing value.
        /// </summary>
        public static object convert(Type _targetType, JToken _token)
        {
            if (_targetType.IsInstanceOfType(_token))
            {
                return _token;
            }

            // A JToken target reaches here only when the token is a different JToken kind; that
            // case gives null rather than a failed cast.
            if (_token == null || _token.Type == JTokenType.Null || typeof(JToken).IsAssignableFrom(_targetType))
            {
                return null;
            }

            if (_token.Type == JTokenType.String)
            {
                Type _type = Nullable.GetUnderlyingType(_targetType) ?? _targetType;
                // Trimming first makes a cell of spaces count as empty for any non-string type, so
                // convert<int>("  ") gives null and then 0.
                string _text = ((string)_token).Trim();
                if (_type != typeof(string) && _text.Length == 0)
                {
                    return null;
                }

                if (_type == typeof(bool))
                {
                    return parseBool(_text);
                }

                if (_type.IsEnum)
                {
                    // Digits win over names, so "2" gives the value 2 even when no member is
                    // defined there. Other text is matched by name, ignoring case, and an unknown
                    // name throws.
                    return int.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int _number)
                        ? Enum.ToObject(_type, _number)
                        : Enum.Parse(_type, _text, true);
                }
            }

            return _token.ToObject(_targetType, UnityStructJsonConverter.getSerializer());
        }

        private static bool parseBool(string _text)
        {
            switch (_text.ToLowerInvariant())
            {
                case "1":
                case "yes":
                case "y":
                case "true":
                    return true;
                case "0":
                case "no":
                case "n":
                case "false":
                    return false;
            }

            // Text outside the lists above, such as "maybe", throws instead of reading as false.
            throw new FormatException($"'{_text}' is not a boolean");
        }
    }
}
