/*
 * Converts any enum value to its underlying number as an int.
 */
using System;

namespace Quantum.Seed.Extensions
{
    public static class EnumExtension
    {
        public static int toInt32(this Enum _enum)
        {
            return Convert.ToInt32(_enum);
        }
    }
}
