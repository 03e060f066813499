// Stand-in for UnityEngine's renderers, MeshFilter, Mesh, Material, RenderSettings, QualitySettings and Gizmos (the Unity engine is not available here): blank placeholders that only keep state.
using System;

namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16 = 0,
        UInt32 = 1
    }
}

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField]
        private Color m_Color = Color.white;
        internal Renderer owner;

        internal Material()
        {
        }

        public Material(Material source)
        {
            m_Color = source.m_Color;
            name = source.name;
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    // Holds no geometry: only its local bounds, a unit cube for blank art, which a MeshCollider uses.
    public class Mesh : Object
    {
        [SerializeField]
        private Rendering.IndexFormat m_IndexFormat;
        [SerializeField]
        private Bounds m_Bounds = new Bounds(Vector3.zero, Vector3.one);

        public Rendering.IndexFormat indexFormat
        {
            get { return m_IndexFormat; }
            set { m_IndexFormat = value; }
        }

        internal Bounds localBounds => m_Bounds;

        // The combined mesh's bounds enclose each part's bounds moved by its matrix.
        public void CombineMeshes(CombineInstance[] combine)
        {
            bool any = false;
            Bounds result = new Bounds(Vector3.zero, Vector3.zero);
            foreach (CombineInstance part in combine)
            {
                if (part.mesh == null)
                {
                    continue;
                }
                Vector3 min = part.mesh.m_Bounds.min;
                Vector3 max = part.mesh.m_Bounds.max;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = part.transform.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z));
                    if (!any)
                    {
                        result = new Bounds(corner, Vector3.zero);
                        any = true;
                    }
                    else
                    {
                        result.Encapsulate(corner);
                    }
                }
            }
            m_Bounds = result;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }

        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        // Unity gives this filter a new mesh when it has none.
        public Mesh mesh
        {
            get
            {
                // An assigned mesh is returned as it is here. In Unity the first read of mesh
                // copies an assigned mesh and returns the copy, so edits there do not reach the
                // shared mesh.
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                }
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    // A renderer starts with one blank material; bounds are a box at its position, sized by its scale.
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material[] m_Materials;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }

        public Material sharedMaterial
        {
            get
            {
                Material[] list = slots();
                return list.Length > 0 ? list[0] : null;
            }
            set { setFirst(value); }
        }

        // Reading gives this renderer its own copy of the material, as in Unity.
        public Material material
        {
            get
            {
                Material[] list = slots();
                return list.Length > 0 ? instance(list, 0) : null;
            }
            set { setFirst(value); }
        }

        // Reading gives a new array of this renderer's own copies; assign it back to change them.
        public Material[] materials
        {
            get
            {
                Material[] list = slots();
                Material[] result = new Material[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    result[i] = instance(list, i);
                }
                return result;
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        private Material[] slots()
        {
            if (m_Materials == null)
            {
                m_Materials = new[] { new Material() };
            }
            return m_Materials;
        }

        private void setFirst(Material value)
        {
            Material[] list = slots();
            if (list.Length == 0)
            {
                m_Materials = new[] { value };
            }
            else
            {
                list[0] = value;
            }
        }

        private Material instance(Material[] list, int index)
        {
            Material source = list[index];
            if (source != null && !ReferenceEquals(source.owner, this))
            {
                list[index] = new Material(source) { name = source.name + " (Instance)", owner = this };
            }
            return list[index];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = new Vector3[0];
        [SerializeField]
        private float m_StartWidth = 1f;
        [SerializeField]
        private float m_EndWidth = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        private static int qualityLevel;

        public static void SetQualityLevel(int index)
        {
            // Only the index is stored and nothing else changes. Unity applies the settings of
            // that quality level.
            qualityLevel = index;
        }
    }

    // Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
