// Stand-in for UnityEngine.Bounds (the Unity engine is not available here): real math, members the game uses.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds only center, extents, size, min, max, both Encapsulate overloads and equality; Unity's
    /// Contains, Intersects, SetMinMax, Expand, ClosestPoint and IntersectRay are absent.
    /// </summary>
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 extents
        {
            get => m_Extents;
            set => m_Extents = value;
        }

        public Vector3 size
        {
            get => m_Extents * 2f;
            set => m_Extents = value * 0.5f;
        }

        public Vector3 min => m_Center - m_Extents;

        public Vector3 max => m_Center + m_Extents;

        public void Encapsulate(Vector3 point)
        {
            Vector3 low = Vector3.Min(min, point);
            m_Extents = (Vector3.Max(max, point) - low) * 0.5f;
            m_Center = low + m_Extents;
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }

        public static bool operator ==(Bounds lhs, Bounds rhs) => lhs.center == rhs.center && lhs.extents == rhs.extents;
        public static bool operator !=(Bounds lhs, Bounds rhs) => !(lhs == rhs);

        public bool Equals(Bounds other) => center.Equals(other.center) && extents.Equals(other.extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode() << 2);
        public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
    }
}
