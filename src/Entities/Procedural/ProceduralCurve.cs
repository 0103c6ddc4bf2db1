/*
 * Builds a curved ramp: a floor strip bent along a circular arc of the given radius and angle,
 * split into segments, with flat fan-shaped walls closing its x 0 and x 1 ends. Build first makes
 * the floor, then reuses its edge vertices to shape the two walls and merges the walls into one
 * mesh. It then combines floor and walls into the MeshFilter's mesh, which also becomes the
 * MeshCollider's shape. Build runs on Awake and needs both a MeshFilter and a MeshCollider on the
 * object.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Core.Scripts.Extensions;
using Assets.Core.Extensions;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralCurve : ProceduralBase
    {
        /// <summary>
        /// The arc's centre sits at (0, radius, -radius), so with the 90-degree default the floor
        /// runs from (x, 0, -radius) up to (x, radius, 0).
        /// </summary>
        public float radius = 1;
        public float angle = 90; //Degrees
        /// <summary>
        /// Number of quads along the arc; floor divides the angle and the arc length by it, so it
        /// must be at least 1.
        /// </summary>
        public int segments = 1;
        /// <summary>
        /// Quartered in floor: u follows the x scale across the strip, v follows the arc length
        /// along it.
        /// </summary>
        public Vector2 uvScale = new Vector2(2, 2);

        void Awake()
        {
            Build();
        }

        public void Build()
        {
            var floorMesh = floor();
            // Even floor vertices form the x 0 edge, and reversing them makes the left fan face
            // -x. For example, with radius 1, angle 90 and one segment, the fan (0,0,0), (0,1,0),
            // (0,0,-1) gives normal (-1, 0, 0).
            Vector3[] sideVerts = floorMesh.vertices.Where((vertex, i) => i % 2 == 0).Reverse().ToArray();
            var leftSide = side(sideVerts, 0);

            // Odd vertices form the x 1 edge, kept in order so that fan faces +x.
            sideVerts = floorMesh.vertices.Where((vertex, i) => i % 2 == 1).ToArray();
            var rightSide = side(sideVerts, 1);

            // Right-side triangle indices are shifted by the left side's vertex count because its
            // vertices follow the left's in the merged arrays.
            var sides = new Mesh()
            {
                vertices = leftSide.vertices.ToList().Concat(rightSide.vertices).ToArray(),
                triangles = leftSide.triangles.ToList().Concat(rightSide.triangles.Select(t => t + leftSide.vertices.Length)).ToArray(),
                uv = leftSide.uv.ToList().Concat(rightSide.uv).ToArray(),
                normals = leftSide.normals.ToList().Concat(rightSide.normals).ToArray()
            };

            // A new mesh is assigned before CombineMeshes writes into it; passing false keeps the
            // floor and the walls as separate submeshes.
            GetComponent<MeshFilter>().mesh = new Mesh();
            GetComponent<MeshFilter>().mesh.CombineMeshes(Combine(new Mesh[] { floorMesh, sides }), false);
            // The collider shares the rendered mesh, so the physics shape follows the curve.
            GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().mesh;
        }

        private Mesh floor()
        {
            // The floor is a (segments + 1) by 2 grid: i walks along the arc, j picks the x 0 or x
            // 1 edge, and id = i * 2 + j, so the two edges alternate between even and odd ids.
            int x = (segments + 1);
            int y = 2;

            Vector3[] verts = new Vector3[x * y];
            // Sized at six indices per vertex, although only quads with i < segments are written
            // (at id = 2i); entries left untouched stay 0.
            int[] tris = new int[verts.Length * 6];
            Vector2[] uvs = new Vector2[verts.Length];

            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {

                    // Arc length rounded to a whole number; radius 1 and angle 90 give 1.57, which
                    // rounds to 2.
                    float circumference = Mathf.Round(2 * Mathf.PI * radius * (angle / 360));
                    float depthStep = angle / segments;
                    float progressionXStep = circumference / segments;

                    // Angles start at -90 degrees so i = 0 lies straight below the arc centre;
                    // with radius 1 and angle 90, i = 0 ends at (j, 0, -1) and i = 1 at (j, 1, 0).
                    float segmentX = Mathf.Cos((i * depthStep - 90) * Mathf.Deg2Rad) * radius;
                    float segmentZ = Mathf.Sin((i * depthStep - 90) * Mathf.Deg2Rad) * radius;

                    Vector3 segmentPos = new Vector3(0, segmentZ, segmentX);

                    int id = i * y + j;

                    Vector2 uvScale2 = uvScale * 0.25f;
                    // The up and back offsets move the arc centre from the origin to (0, radius,
                    // -radius).
                    verts[id] = segmentPos + Vector3.right * j + Vector3.up * radius + Vector3.back * radius;
                    // For example, uvScale (2, 2), x scale 1 and a step of 2 give vertex i 1, j 1
                    // the UV (0.5, 1).
                    uvs[id] = new Vector2(uvScale2.x * j * transform.localScale.x, uvScale2.y * i * progressionXStep);

                    if (i < x - 1 && j < y - 1)
                    {
                        // Quad corners: d and a lie on row i, c and b on row i + 1; for i 0 the
                        // triangles are (1, 0, 2) and (1, 2, 3).
                        int a = (i * y) + (j + 1);
                        int b = ((i + 1) * y) + (j + 1);
                        int c = ((i + 1) * y) + j;
                        int d = (i * y) + j;

                        //Triangle A
                        tris[id * 6] = a;
                        tris[id * 6 + 1] = d;
                        tris[id * 6 + 2] = c;

                        //Triangle B
                        tris[id * 6 + 3] = a;
                        tris[id * 6 + 4] = c;
                        tris[id * 6 + 5] = b;

                    }
                }
            }

            var mesh = new Mesh()
            {
                vertices = verts,
                uv = uvs,
                triangles = tris,
            };
            // Normals are derived from the triangles, following the bend of the arc.
            mesh.RecalculateNormals();
            return mesh;
        }

        /// <summary>
        /// Builds a triangle fan between a corner point and one edge of the floor, with a single
        /// normal shared by all its vertices.
        /// </summary>
        private Mesh side(Vector3[] sideVerts, int offset)
        {
            int x = (segments + 1);
            int y = 2;

            // Index 0 is the fan centre at (offset, 0, 0), followed by the segments + 1 edge
            // points.
            Vector3[] verts = new Vector3[x + 1];
            // Six indices per segment, while the loop fills 3 * (segments + 1); any remaining
            // entries stay 0.
            int[] tris = new int[segments * 3 * 2];
            Vector3[] normals = new Vector3[verts.Length];

            verts[0] = Vector3.right * offset;
            // The shared normal comes from the first and last edge points around the centre
            // through the Cross extension, so the order of sideVerts decides which way the wall
            // faces.
            Vector3 normal = (sideVerts[0] - verts[0]).Cross(sideVerts[sideVerts.Length - 1] - verts[0]).normalized;
            normals[0] = normal;

            for (int i = 0; i < x; i++)
            {
                verts[i + 1] = sideVerts[i];
                normals[i + 1] = normal;

                // Each step writes fan triangle (0, i, i + 1); for i 0 this is (0, 0, 1), which
                // covers no area, and i = segments reaches the last edge point.
                int tri1 = 0;
                int tri2 = i;
                int tri3 = i + 1;

                tris[i * 3] = tri1;
                tris[i * 3 + 1] = tri2;
                tris[i * 3 + 2] = tri3;
            }

            var mesh = new Mesh()
            {
                vertices = verts,
                normals = normals,
                triangles = tris,
            };

            return mesh;
        }
    }
}
