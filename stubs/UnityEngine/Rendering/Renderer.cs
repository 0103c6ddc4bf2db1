// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter. Nothing is drawn.

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m.owner == this) return m;
            m = new Material(m) { name = m.name + " (Instance)", owner = this };
            return m_Materials[i] = m;
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material material { get => m_Materials.Length > 0 ? Own(0) : null; set => sharedMaterial = value; }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return sharedMaterials; }
            set => sharedMaterials = value;
        }

        internal virtual Mesh RenderedMesh => GetComponent<MeshFilter>()?.sharedMesh;

        public Bounds bounds
        {
            get
            {
                Mesh m = RenderedMesh;
                if (m == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 c = m.bounds.center, e = m.bounds.extents;
                var b = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Unlike Unity's SkinnedMeshRenderer, this stub has no sharedMesh. Its bounds come from a
    /// MeshFilter on the same object, as for a MeshRenderer.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh { owner = this };
                else if (m_Mesh.owner != this) m_Mesh = m_Mesh.Copy(m_Mesh.name + " Instance", this);
                return m_Mesh;
            }
            set { m_Mesh = value; if (value != null && value.owner == null) value.owner = this; }
        }
    }
}
