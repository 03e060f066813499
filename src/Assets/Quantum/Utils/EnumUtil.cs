using System;

namespace Assets.Quantum.Utils
{
    public static class EnumUtil
    {
        /// <summary>
        /// The member with that exact name, or the fallback.
        /// </summary>
        public static T fromString<T>(this string _name, T _fallback) where T : struct, Enum
        {
            if (string.IsNullOrEmpty(_name) || !Enum.IsDefined(typeof(T), _name))
            {
                return _fallback;
            }
            return (T)Enum.Parse(typeof(T), _name);
        }

        /// <summary>
        /// The member with that value, or the fallback.
        /// </summary>
        public static T fromInt<T>(int _value, T _fallback) where T : struct, Enum
        {
            if (!Enum.IsDefined(typeof(T), _value))
            {
                return _fallback;
            }
            return (T)Enum.ToObject(typeof(T), _value);
        }
    }
}
