// Stand-in for Unity.Mathematics.bool3 (the Unity Mathematics package is not available here): members the game uses.
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public struct bool3 : IEquatable<bool3>
    {
        public bool x;
        public bool y;
        public bool z;

        public bool3(bool x, bool y, bool z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public bool3(bool v)
        {
            x = v;
            y = v;
            z = v;
        }

        public static implicit operator bool3(bool v) => new bool3(v);

        // Component-wise, as in Unity.Mathematics.
        public static bool3 operator ==(bool3 lhs, bool3 rhs) => new bool3(lhs.x == rhs.x, lhs.y == rhs.y, lhs.z == rhs.z);
        public static bool3 operator !=(bool3 lhs, bool3 rhs) => new bool3(lhs.x != rhs.x, lhs.y != rhs.y, lhs.z != rhs.z);
        public static bool3 operator !(bool3 val) => new bool3(!val.x, !val.y, !val.z);
        public static bool3 operator &(bool3 lhs, bool3 rhs) => new bool3(lhs.x & rhs.x, lhs.y & rhs.y, lhs.z & rhs.z);
        public static bool3 operator |(bool3 lhs, bool3 rhs) => new bool3(lhs.x | rhs.x, lhs.y | rhs.y, lhs.z | rhs.z);

        public bool Equals(bool3 rhs) => x == rhs.x && y == rhs.y && z == rhs.z;
        public override bool Equals(object o) => o is bool3 converted && Equals(converted);
        /// <summary>
        /// Unity.Mathematics hashes through math.hash; this stub packs the flags into bits 1, 2 and
        /// 4, so hash values differ.
        /// </summary>
        public override int GetHashCode() => (x ? 1 : 0) | (y ? 2 : 0) | (z ? 4 : 0);
        public override string ToString() => $"bool3({x}, {y}, {z})";
    }
}
