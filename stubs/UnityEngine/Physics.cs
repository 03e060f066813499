// Stand-in for UnityEngine's Collider, BoxCollider, MeshCollider, Rigidbody, RaycastHit and Physics (the Unity engine is not available here): casts against the colliders' world bounds (axis-aligned) with layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static readonly List<Collider> all = new List<Collider>();

        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The world axis-aligned box around the shape, from its transform.
        public Bounds bounds
        {
            // The box is computed even when the collider is disabled or its object is inactive,
            // unlike Unity, which returns an empty box in those cases.
            get
            {
                if (!tryLocalBounds(out Bounds local))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        // The shape in local space; false when the collider has none (a MeshCollider without a mesh).
        internal virtual bool tryLocalBounds(out Bounds local)
        {
            local = new Bounds(Vector3.zero, Vector3.zero);
            return false;
        }

        internal override void attach(GameObject owner)
        {
            base.attach(owner);
            all.Add(this);
        }

        // The enabled colliders with a shape on active scene objects, in creation order.
        internal static List<Collider> live()
        {
            all.RemoveAll(c => !isAlive(c) || !isAlive(c.gameObject));
            var result = new List<Collider>();
            foreach (Collider c in all)
            {
                if (c.m_Enabled && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy && c.tryLocalBounds(out _))
                {
                    result.Add(c);
                }
            }
            return result;
        }

        // The Rigidbody on this object or its nearest parent, which a hit reports as its transform.
        internal Rigidbody body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody found = t.gameObject.GetComponent<Rigidbody>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override bool tryLocalBounds(out Bounds local)
        {
            local = new Bounds(m_Center, m_Size);
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField]
        private Mesh m_Mesh;
        [SerializeField]
        private bool m_Convex;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public bool convex
        {
            get { return m_Convex; }
            set { m_Convex = value; }
        }

        internal override bool tryLocalBounds(out Bounds local)
        {
            if (m_Mesh == null)
            {
                return base.tryLocalBounds(out local);
            }
            local = m_Mesh.localBounds;
            return true;
        }
    }

    // No gravity or collisions: a body keeps the velocity its forces gave it and moves by it each frame.
    public class Rigidbody : Component
    {
        private const float physicsStep = 0.02f;
        private Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            // A continuous force of mass 1 applied for one physics step, as Unity's default ForceMode.Force.
            velocity += force * physicsStep;
            EngineLoop.OnFrameUpdate -= move;
            EngineLoop.OnFrameUpdate += move;
        }

        private void move()
        {
            if (!isAlive(this))
            {
                EngineLoop.OnFrameUpdate -= move;
                return;
            }
            if (gameObject.activeInHierarchy)
            {
                transform.position += velocity * Time.deltaTime;
            }
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        private Vector3 m_Normal;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider => m_Collider;

        public Vector3 point => m_Point;

        public Vector3 normal => m_Normal;

        public float distance => m_Distance;

        // The hit Rigidbody's transform if there is one, else the collider's, as in Unity.
        public Transform transform
        {
            get
            {
                if (m_Collider == null)
                {
                    return null;
                }
                Rigidbody body = m_Collider.body();
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }

    // Casts test the colliders' world axis-aligned bounds; triggers are hit, a shape that holds the
    // start of a ray or a single sphere cast is not (the NonAlloc sphere cast reports it at distance 0).
    public static class Physics
    {
        private const int defaultRaycastLayers = ~(1 << 2);
        private const int allLayers = ~0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
        {
            return nearest(cast(origin, direction, 0f, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
        {
            return fill(cast(origin, direction, 0f, maxDistance, layerMask, false), results);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
        {
            return nearest(cast(origin, direction, radius, maxDistance, layerMask, false), out hitInfo);
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
        {
            return fill(cast(origin, direction, radius, maxDistance, layerMask, true), results);
        }

        // The colliders whose bounds overlap the box's axis-aligned bounds.
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = allLayers)
        {
            Vector3 axisX = orientation * new Vector3(halfExtents.x, 0f, 0f);
            Vector3 axisY = orientation * new Vector3(0f, halfExtents.y, 0f);
            Vector3 axisZ = orientation * new Vector3(0f, 0f, halfExtents.z);
            Vector3 extents = new Vector3(
                Mathf.Abs(axisX.x) + Mathf.Abs(axisY.x) + Mathf.Abs(axisZ.x),
                Mathf.Abs(axisX.y) + Mathf.Abs(axisY.y) + Mathf.Abs(axisZ.y),
                Mathf.Abs(axisX.z) + Mathf.Abs(axisY.z) + Mathf.Abs(axisZ.z));
            Vector3 min = center - extents;
            Vector3 max = center + extents;
            var result = new List<Collider>();
            foreach (Collider c in Collider.live())
            {
                if (!inMask(c, layerMask))
                {
                    continue;
                }
                Bounds b = c.bounds;
                if (b.min.x < max.x && b.max.x > min.x && b.min.y < max.y && b.max.y > min.y && b.min.z < max.z && b.max.z > min.z)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        private static bool inMask(Collider c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        private static bool nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        private static int fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
            {
                results[i] = hits[i];
            }
            return count;
        }

        // Hits of a ray (radius 0) or swept sphere, nearest first.
        private static List<RaycastHit> cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool reportStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f)
            {
                return hits;
            }
            Vector3 dir = direction.normalized;
            foreach (Collider c in Collider.live())
            {
                if (!inMask(c, layerMask))
                {
                    continue;
                }
                Bounds b = c.bounds;
                b.extents += new Vector3(radius, radius, radius);
                if (!slab(origin, dir, b, out float enter, out Vector3 normal))
                {
                    continue;
                }
                if (enter < 0f)
                {
                    if (reportStartOverlaps)
                    {
                        hits.Add(new RaycastHit(c, Vector3.zero, -dir, 0f));
                    }
                    continue;
                }
                if (enter <= maxDistance)
                {
                    hits.Add(new RaycastHit(c, origin + dir * enter - normal * radius, normal, enter));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Slab test of a ray against a box: the entry distance (negative when the origin is inside) and the entry face's normal.
        private static bool slab(Vector3 origin, Vector3 dir, Bounds box, out float enter, out Vector3 normal)
        {
            enter = float.NegativeInfinity;
            normal = -dir;
            float exit = float.PositiveInfinity;
            Vector3 min = box.min;
            Vector3 max = box.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = dir[axis];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < min[axis] || o > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float near = ((d > 0f ? min[axis] : max[axis]) - o) / d;
                float far = ((d > 0f ? max[axis] : min[axis]) - o) / d;
                if (near > enter)
                {
                    enter = near;
                    normal = Vector3.zero;
                    normal[axis] = d > 0f ? -1f : 1f;
                }
                exit = Math.Min(exit, far);
                if (enter > exit)
                {
                    return false;
                }
            }
            return exit >= 0f;
        }
    }
}
