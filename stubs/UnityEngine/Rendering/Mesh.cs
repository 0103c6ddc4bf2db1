// Stand-in for UnityEngine (Unity engine): Mesh, CombineInstance. Arrays are copied in and out, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;
        internal Component owner;

        public Mesh() { name = ""; }

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        public Vector3[] vertices { get => Copy(m_Vertices); set { m_Vertices = Copy(value); RecalculateBounds(); } }
        public Vector3[] normals { get => Copy(m_Normals); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => Copy(m_UV); set => m_UV = Copy(value); }
        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public int[] triangles
        {
            get => m_SubMeshes.SelectMany(t => t).ToArray();
            // The indices are stored without checking them against the vertex count. Unity rejects
            // triangle indices that point past the vertex array and logs an error.
            set { m_SubMeshes = new List<int[]> { Copy(value) }; RecalculateBounds(); }
        }

        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }

        public void SetTriangles(int[] triangles, int submesh) => SetTriangles(triangles, submesh, true);
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count)
            {
                Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
                return;
            }
            // As in the triangles setter, indices are not range-checked here, unlike Unity.
            m_SubMeshes[submesh] = Copy(triangles);
            if (calculateBounds) RecalculateBounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (var tris in m_SubMeshes)
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                    n[a] += f; n[b] += f; n[c] += f;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void RecalculateTangents()
        {
            int count = m_Vertices.Length;
            var t = new Vector3[count];
            var bt = new Vector3[count];
            if (m_UV.Length == count)
                foreach (var tris in m_SubMeshes)
                    for (int i = 0; i + 2 < tris.Length; i += 3)
                    {
                        int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                        Vector3 e1 = m_Vertices[b] - m_Vertices[a], e2 = m_Vertices[c] - m_Vertices[a];
                        Vector2 d1 = m_UV[b] - m_UV[a], d2 = m_UV[c] - m_UV[a];
                        float r = d1.x * d2.y - d2.x * d1.y;
                        if (Math.Abs(r) < 1e-12f) continue;
                        r = 1f / r;
                        Vector3 sd = (e1 * d2.y - e2 * d1.y) * r, td = (e2 * d1.x - e1 * d2.x) * r;
                        t[a] += sd; t[b] += sd; t[c] += sd;
                        bt[a] += td; bt[b] += td; bt[c] += td;
                    }
            var result = new Vector4[count];
            for (int i = 0; i < count; i++)
            {
                Vector3 n = i < m_Normals.Length ? m_Normals[i] : Vector3.up;
                Vector3 tan = (t[i] - n * Vector3.Dot(n, t[i])).normalized;
                if (tan.sqrMagnitude == 0f) tan = Vector3.Cross(n, Math.Abs(n.x) < 0.9f ? Vector3.right : Vector3.up).normalized;
                result[i] = new Vector4(tan.x, tan.y, tan.z, Vector3.Dot(Vector3.Cross(n, tan), bt[i]) < 0f ? -1f : 1f);
            }
            m_Tangents = result;
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true, false);
        /// <summary>
        /// hasLightmapData is ignored in this stub. When it is true, Unity rescales each part's
        /// second UV set by its renderer's lightmap scale and offset.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
        {
            var parts = combine.Where(c => c.mesh != null).ToArray();
            bool hasN = parts.Any(c => c.mesh.m_Normals.Length > 0), hasT = parts.Any(c => c.mesh.m_Tangents.Length > 0);
            bool hasUV = parts.Any(c => c.mesh.m_UV.Length > 0), hasUV2 = parts.Any(c => c.mesh.m_UV2.Length > 0), hasC = parts.Any(c => c.mesh.m_Colors.Length > 0);
            var v = new List<Vector3>(); var n = new List<Vector3>(); var t = new List<Vector4>();
            var uv0 = new List<Vector2>(); var uv1 = new List<Vector2>(); var col = new List<Color>();
            var subs = new List<int[]>();
            foreach (var c in parts)
            {
                Mesh m = c.mesh;
                Matrix4x4 mat = useMatrices ? c.transform : Matrix4x4.identity, nm = mat.inverse.transpose;
                int offset = v.Count, count = m.m_Vertices.Length;
                for (int i = 0; i < count; i++)
                {
                    v.Add(mat.MultiplyPoint3x4(m.m_Vertices[i]));
                    if (hasN) n.Add(i < m.m_Normals.Length ? nm.MultiplyVector(m.m_Normals[i]).normalized : Vector3.zero);
                    if (hasT)
                    {
                        Vector4 tg = i < m.m_Tangents.Length ? m.m_Tangents[i] : new Vector4(1, 0, 0, 1);
                        Vector3 d = mat.MultiplyVector(tg).normalized;
                        t.Add(new Vector4(d.x, d.y, d.z, tg.w));
                    }
                    if (hasUV) uv0.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
                    if (hasUV2) uv1.Add(i < m.m_UV2.Length ? m.m_UV2[i] : Vector2.zero);
                    if (hasC) col.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
                }
                int sub = c.subMeshIndex < m.m_SubMeshes.Count ? c.subMeshIndex : 0;
                subs.Add(m.m_SubMeshes[sub].Select(i => i + offset).ToArray());
            }
            m_Vertices = v.ToArray(); m_Normals = n.ToArray(); m_Tangents = t.ToArray();
            m_UV = uv0.ToArray(); m_UV2 = uv1.ToArray(); m_Colors = col.ToArray();
            m_SubMeshes = mergeSubMeshes || subs.Count == 0 ? new List<int[]> { subs.SelectMany(s => s).ToArray() } : subs;
            RecalculateBounds();
        }

        internal Mesh Copy(string newName, Component newOwner) => new Mesh
        {
            name = newName, m_Vertices = m_Vertices, m_Normals = m_Normals, m_Tangents = m_Tangents, m_UV = m_UV, m_UV2 = m_UV2,
            m_Colors = m_Colors, m_SubMeshes = m_SubMeshes.ToList(), m_Bounds = m_Bounds, owner = newOwner
        };
    }
}
