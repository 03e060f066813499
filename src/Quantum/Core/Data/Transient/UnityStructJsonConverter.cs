/*
 * Routes Json.NET through this converter for Unity structs. The module initializer wraps whatever
 * DefaultSettings factory already exists, and each call of the new factory passes that factory's
 * settings through createSettings, which adds one instance of this converter. getSerializer builds
 * its own serializer from the same settings logic. CanConvert decides which structs qualify.
 * WriteJson and ReadJson then round-trip a struct through its public instance fields only.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Writes Unity value types (Vector3, Quaternion, Color, bool3, ...) as an object of their public
    /// fields, e.g. {"x":1,"y":2,"z":3}, and reads them back. Without it Json.NET walks their
    /// properties and loops on Vector3.normalized. Registered in JsonConvert.DefaultSettings when the
    /// assembly loads, so JToken.FromObject/ToObject anywhere in the game handle these types.
    /// </summary>
    public class UnityStructJsonConverter : JsonConverter
    {
        private static JsonSerializer serializer;

        /// <summary>
        /// A serializer that carries this converter.
        /// </summary>
        public static JsonSerializer getSerializer()
        {
            // The serializer is built on the first call and reused afterwards. Passing null makes
            // fresh settings whose only added converter is this one.
            if (serializer == null)
            {
                serializer = JsonSerializer.Create(createSettings(null));
            }

            return serializer;
        }

        [ModuleInitializer]
        internal static void register()
        {
            // The earlier factory is captured so that settings set up elsewhere are kept. It is
            // invoked on every call of the new factory, and this converter is added on top.
            Func<JsonSerializerSettings> _previous = JsonConvert.DefaultSettings;
            JsonConvert.DefaultSettings = () => createSettings(_previous?.Invoke());
        }

        private static JsonSerializerSettings createSettings(JsonSerializerSettings _settings)
        {
            JsonSerializerSettings _result = _settings ?? new JsonSerializerSettings();
            // The scan prevents a second copy of the converter when the incoming settings already
            // carry one.
            bool _hasConverter = false;
            foreach (JsonConverter _converter in _result.Converters)
            {
                _hasConverter |= _converter is UnityStructJsonConverter;
            }

            if (!_hasConverter)
            {
                _result.Converters.Add(new UnityStructJsonConverter());
            }

            return _result;
        }

        public override bool CanConvert(Type _objectType)
        {
            // A nullable struct is judged by its underlying type, so Vector3? also uses this
            // converter.
            Type _type = Nullable.GetUnderlyingType(_objectType) ?? _objectType;
            // Primitives such as float, enums, and types with no namespace are left to Json.NET's
            // own handling.
            if (!_type.IsValueType || _type.IsPrimitive || _type.IsEnum || _type.Namespace == null)
            {
                return false;
            }

            bool _isUnity = _type.Namespace.StartsWith("UnityEngine") || _type.Namespace.StartsWith("Unity.Mathematics");
            // For example, Vector3 qualifies through its fields x, y and z, while a struct from
            // these namespaces with only properties does not.
            return _isUnity && _type.GetFields(BindingFlags.Public | BindingFlags.Instance).Length > 0;
        }

        public override void WriteJson(JsonWriter _writer, object _value, JsonSerializer _serializer)
        {
            if (_value == null)
            {
                _writer.WriteNull();
                return;
            }

            _writer.WriteStartObject();
            foreach (FieldInfo _field in _value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                _writer.WritePropertyName(_field.Name);
                // Values go straight to WriteValue rather than back through the serializer, so a
                // field's own type is not re-routed through converters.
                _writer.WriteValue(_field.GetValue(_value));
            }

            _writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader _reader, Type _objectType, object _existingValue, JsonSerializer _serializer)
        {
            Type _type = Nullable.GetUnderlyingType(_objectType);
            if (_reader.TokenType == JsonToken.Null)
            {
                // For a JSON null, a nullable target gets null and a plain struct gets its
                // default. For example, null read as Vector3 gives (0,0,0).
                return _type != null ? null : Activator.CreateInstance(_objectType);
            }

            _type ??= _objectType;
            JObject _data = JObject.Load(_reader);
            // The struct is boxed here, and SetValue changes that box. Fields that are missing or
            // null in the JSON keep their default, so {"x":1} read as a Vector3 gives (1,0,0).
            object _result = Activator.CreateInstance(_type);
            foreach (FieldInfo _field in _type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                JToken _token = _data[_field.Name];
                if (_token != null && _token.Type != JTokenType.Null)
                {
                    // ToObject here uses the default settings rather than the serializer passed
                    // in.
                    _field.SetValue(_result, _token.ToObject(_field.FieldType));
                }
            }

            return _result;
        }
    }
}
