// Stand-in for the Unity engine: meshes, renderers, materials and shaders (state only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum CullMode
    {
        Off = 0
    }
}

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            // Setting triangles leaves bounds unchanged in this stub, unlike Unity, which
            // recalculates the bounding volume when a triangle array is assigned.
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public void RecalculateBounds()
        {
            var b = new Bounds();
            if (m_Vertices.Length > 0)
            {
                var min = m_Vertices[0];
                var max = m_Vertices[0];
                foreach (var v in m_Vertices)
                {
                    min = Vector3.Min(min, v);
                    max = Vector3.Max(max, v);
                }
                b.center = (min + max) * 0.5f;
                b.size = max - min;
            }
            bounds = b;
        }

        internal static Mesh Box(string name, Vector3 size)
        {
            var m = new Mesh();
            m.name = name;
            var b = new Bounds();
            b.center = Vector3.zero;
            b.size = size;
            m.bounds = b;
            return m;
        }

        internal Mesh Copy()
        {
            var m = new Mesh();
            m.name = name;
            m.m_Vertices = (Vector3[])m_Vertices.Clone();
            m.m_Triangles = (int[])m_Triangles.Clone();
            m.bounds = bounds;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Reading mesh returns the same object as sharedMesh here, with no per-filter copy as in
        /// Unity.
        /// </summary>
        public Mesh mesh { get; set; }
        internal Mesh sharedMesh { get => mesh; set => mesh = value; }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            var o = (MeshFilter)original;
            if (mesh != null && ReferenceEquals(mesh, o.mesh)) mesh = mesh.Copy();
        }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// The getter hands back the stored material itself, creating a default one if none is set,
        /// whereas Unity gives each renderer its own copy of a shared material the first time
        /// material is read.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material((Shader)null);
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                {
                    var b = new Bounds();
                    b.center = transform.position;
                    return b;
                }
                return ShapeMath.WorldBounds(transform.localToWorldMatrix, filter.sharedMesh.bounds);
            }
        }

        internal override void OnCloned(Component original)
        {
            base.OnCloned(original);
            var o = (Renderer)original;
            if (m_Material != null && ReferenceEquals(m_Material, o.m_Material)) m_Material = new Material(m_Material);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

        /// <summary>
        /// Any non-empty name yields a shader in this stub, created and cached on first request,
        /// whereas Unity returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out var s))
                {
                    s = new Shader();
                    s.name = name;
                    shaders[name] = s;
                }
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id))
                {
                    id = ids.Count + 1;
                    ids[name] = id;
                }
                return id;
            }
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value)
        {
            globalMatrices[name] = value;
        }
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");

        private int m_RenderQueue = -1;
        private Dictionary<int, object> m_Props = new Dictionary<int, object>();
        private Dictionary<int, Vector4> m_TexST = new Dictionary<int, Vector4>();
        private HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader ?? Shader.Find("Standard");
            name = "";
            m_Props[ColorId] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            m_Props = new Dictionary<int, object>(source.m_Props);
            m_TexST = new Dictionary<int, Vector4>(source.m_TexST);
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            // An unset queue reports 2000 whatever the shader is, whereas Unity reports the queue
            // the material's shader defines.
            get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public Color color
        {
            get { return m_Props.TryGetValue(ColorId, out var v) && v is Color c ? c : Color.white; }
            set { m_Props[ColorId] = value; }
        }

        public Texture mainTexture
        {
            get { return m_Props.TryGetValue(MainTexId, out var v) ? v as Texture : null; }
            set { m_Props[MainTexId] = value; }
        }

        public Vector2 mainTextureScale
        {
            get { var st = TexST(MainTexId); return new Vector2(st.x, st.y); }
            set { var st = TexST(MainTexId); st.x = value.x; st.y = value.y; m_TexST[MainTexId] = st; }
        }

        public Vector2 mainTextureOffset
        {
            get { var st = TexST(MainTexId); return new Vector2(st.z, st.w); }
            set { var st = TexST(MainTexId); st.z = value.x; st.w = value.y; m_TexST[MainTexId] = st; }
        }

        private Vector4 TexST(int id)
        {
            return m_TexST.TryGetValue(id, out var st) ? st : new Vector4(1f, 1f);
        }

        public void SetColor(string name, Color value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
        public void SetInt(string name, int value) { m_Props[Shader.PropertyToID(name)] = (float)value; }
        public void SetTexture(string name, Texture value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[Shader.PropertyToID(name)] = value; }

        public float GetFloat(int nameID)
        {
            return m_Props.TryGetValue(nameID, out var v) && v is float f ? f : 0f;
        }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Always null in this stub, unlike Unity, which returns the asset found at that path
            // under a Resources folder.
            return null;
        }
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public partial class GameObject
    {
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var name = type.ToString();
            var go = new GameObject();
            go.name = name;
            Vector3 size;
            switch (type)
            {
                case PrimitiveType.Sphere: size = Vector3.one; break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: size = new Vector3(1f, 2f, 1f); break;
                case PrimitiveType.Plane: size = new Vector3(10f, 0f, 10f); break;
                case PrimitiveType.Quad: size = new Vector3(1f, 1f, 0f); break;
                default: size = Vector3.one; break;
            }
            var filter = go.AddComponent<MeshFilter>();
            // The primitive mesh carries only a name and box bounds of the given size, with no
            // vertices or triangles, unlike Unity's built-in primitive meshes.
            filter.sharedMesh = Mesh.Box(name, size);
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            switch (type)
            {
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                default: go.AddComponent<MeshCollider>(); break;
            }
            return go;
        }
    }
}
