/*
 * Reads an entry's serialized fields by reflection, walking from its own type up through its base
 * classes. findField and getValue look one field up by name, and every lookup rescans the
 * hierarchy. read sorts all fields into Unity object references and JSON attributes. isJsonValue
 * decides which field types count as JSON, and both getValue and read pass those values through
 * AttributeConverter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Quantum.Core.Data.Persistent
{
    /// <summary>
    /// Reads an entry's serialized fields (public or [SerializeField], of the entry's own classes,
    /// not of the engine's) by name.
    /// </summary>
    internal static class SerializedFieldReader
    {
        /// <summary>
        /// Only asked which Unity struct types it can convert; nothing is converted with it here.
        /// </summary>
        private static readonly UnityStructJsonConverter unityStructs = new UnityStructJsonConverter();

        public static List<FieldInfo> getFields(object _entry)
        {
            List<FieldInfo> _fields = new List<FieldInfo>();
            // Derived fields are listed before base fields, so findField returns the most derived
            // one when names repeat. The walk stops at the first engine type, e.g.
            // ScriptableObject, so engine-owned fields are never read.
            for (Type _type = _entry.GetType(); _type != null && _type != typeof(object); _type = _type.BaseType)
            {
                if (_type.Namespace != null && _type.Namespace.StartsWith("UnityEngine"))
                {
                    break;
                }

                foreach (FieldInfo _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields count unless marked [NonSerialized], others only with
                    // [SerializeField]. Names containing '<' are auto-property backing fields,
                    // which are left out either way.
                    bool _serialized = _field.IsPublic ? !_field.IsNotSerialized : _field.IsDefined(typeof(SerializeField), true);
                    if (_serialized && !_field.Name.Contains("<"))
                    {
                        _fields.Add(_field);
                    }
                }
            }

            return _fields;
        }

        public static FieldInfo findField(object _entry, string _fieldName)
        {
            return getFields(_entry).Find(_field => _field.Name == _fieldName);
        }

        public static T getValue<T>(object _entry, string _fieldName)
        {
            FieldInfo _field = findField(_entry, _fieldName);
            // A missing field leaves _value null, which fails both checks below and gives
            // default(T).
            object _value = _field?.GetValue(_entry);
            if (_value is T _typed)
            {
                return _typed;
            }

            if (_value == null || !isJsonValue(_value.GetType()))
            {
                return default;
            }

            // A value of another type is rebuilt from its JSON token so AttributeConverter can
            // turn it into T. A Unity object of the wrong type already returned default above.
            return AttributeConverter.convert<T>(AttributeConverter.toToken(_value));
        }

        /// <summary>
        /// True for values stored as JSON attributes: numbers, text, enums, Unity structs and
        /// lists of them. Unity objects and nested classes are not.
        /// </summary>
        public static bool isJsonValue(Type _type)
        {
            Type _underlying = Nullable.GetUnderlyingType(_type) ?? _type;
            if (_underlying.IsPrimitive || _underlying.IsEnum || _underlying == typeof(string) || _underlying == typeof(decimal) || unityStructs.CanConvert(_underlying))
            {
                return true;
            }

            if (_underlying.IsArray)
            {
                // Arrays and List<> count when their element type does, checked recursively, so
                // List<List<string>> qualifies but a Dictionary never does.
                return isJsonValue(_underlying.GetElementType());
            }

            return _underlying.IsGenericType && _underlying.GetGenericTypeDefinition() == typeof(List<>) && isJsonValue(_underlying.GetGenericArguments()[0]);
        }

        /// <summary>
        /// Splits an entry's serialized fields into JSON attributes and Unity object references.
        /// Null references and fields of other types are left out.
        /// </summary>
        public static void read(object _entry, JObject _attributes, Dictionary<string, Object> _objects)
        {
            foreach (FieldInfo _field in getFields(_entry))
            {
                object _value = _field.GetValue(_entry);
                if (_value is Object _object)
                {
                    // Unity's overloaded comparison treats destroyed objects as null, so they are
                    // skipped like empty references.
                    if (_object != null)
                    {
                        _objects[_field.Name] = _object;
                    }
                }
                else if (isJsonValue(_field.FieldType))
                {
                    _attributes[_field.Name] = AttributeConverter.toToken(_value);
                }
            }
        }
    }
}
