/*
 * Builds a solid ring-sector mesh at runtime: a triangle fan for the top, whose rim height tilts
 * with slope, and a wall that hangs size.y below the rim. Build joins both vertex sets into one
 * mesh, with the top as submesh 0 and the wall as submesh 1. It then fits the BoxCollider to the
 * vertex bounds and gives the mesh to the MeshFilter.
 */
using System.Linq;
using UnityEngine;
using Assets.Core.Scripts.Extensions;
using Assets.Core.Extensions;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralCircularBlock : ProceduralBase
    {
        public int segments = 36;
        public Vector3 size = new Vector3(2, 1, 2);
        public float angle = 360;
        public Vector2 uv = new Vector2(2, 2);
        public Vector2 slope = new Vector2(0, 0);

        void Awake()
        {
            Build();
        }

        public void Build()
        {
            // The top holds one center vertex plus segments+1 rim vertices; the extra rim vertex
            // repeats the end angle so the last fan triangle and the wall seam close. Example: 36
            // segments gives 38 vertices, 10° apart.
            Vector3[] topVertices = new Vector3[segments + 1 + 1];
            int[] topTriangles = new int[segments * 3];
            Vector2[] topUvs = new Vector2[topVertices.Length];

            // Texture tiling follows the object's X/Z scale, so a scaled block keeps its texel
            // density.
            Vector2 uvScale = transform.localScale.FromXZ().Multiply(uv) * 0.25f;

            // The center sits at half of slope.x + slope.y, which is the rim height where the
            // remapped cos and sin both equal 0.5.
            topVertices[0] = new Vector3(0, slope.Sum() / 2f, 0);
            topUvs[0] = Vector2.zero;

            for (int i = 0; i < segments + 1; i++)
            {
                float x1 = Mathf.Cos(Mathf.Deg2Rad * angle / segments * i);
                float z1 = Mathf.Sin(Mathf.Deg2Rad * angle / segments * i);

                float x = x1 * size.x;
                float z = z1 * size.z;
                float y = new Vector2(x1, z1).Multiply(0.5f).Add(0.5f).Multiply(slope).Sum();

                topVertices[i + 1] = new Vector3(x, y, z);
                topUvs[i + 1] = new Vector2(x, z).Multiply(uvScale);
            }

            for (int j = 0; j < segments; j++)
            {
                topTriangles[j * 3] = 0;
                // The center, next, current order keeps each fan triangle facing up for rim angles
                // that increase from +X toward +Z.
                topTriangles[j * 3 + 1] = j + 2;
                topTriangles[j * 3 + 2] = j + 1;
            }

            Vector3[] sideVertices = new Vector3[(segments + 1) * 2];
            int[] sideTriangles = new int[sideVertices.Length * 3];
            Vector2[] sideUvs = new Vector2[sideVertices.Length];

            for (int k = 0; k < segments + 1; k++)
            {
                sideVertices[k * 2] = topVertices[k + 1];
                sideVertices[k * 2 + 1] = topVertices[k + 1] + Vector3.down * size.y;
            }

            for (int l = 0; l < segments; l++)
            {
                // Side indices are offset by topVertices.Length because the side vertices follow
                // the top ones in the joined array; each quad links rim pair l to pair l+1.
                sideTriangles[l * 6] = topVertices.Length + l * 2;
                sideTriangles[l * 6 + 1] = topVertices.Length + l * 2 + 2;
                sideTriangles[l * 6 + 2] = topVertices.Length + l * 2 + 3;

                sideTriangles[l * 6 + 3] = topVertices.Length + l * 2;
                sideTriangles[l * 6 + 4] = topVertices.Length + l * 2 + 3;
                sideTriangles[l * 6 + 5] = topVertices.Length + l * 2 + 1;
            }

            Mesh mesh = new Mesh() {
                vertices = topVertices.Concat(sideVertices).ToArray(),
                uv = topUvs.Concat(sideUvs).ToArray(),
                subMeshCount = 2
            };
            mesh.SetTriangles(topTriangles, 0);
            mesh.SetTriangles(sideTriangles, 1);
            mesh.RecalculateNormals();

            var boxCollider = GetComponent<BoxCollider>();

            Bounds meshBounds = mesh.vertices.ToBounds();
            boxCollider.center = meshBounds.center;
            boxCollider.size = meshBounds.size;
            var meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;
        }
    }
}
