/*
 * Generates a banked slide: a channel surface that arcs angleLength degrees, sinks along its
 * length and is hollowed across its width, with walls and a floor below it. Build makes the
 * surface with slide() and passes it to bottom(), which reads the surface's edge vertices and
 * hangs walls down by a height profile. Both meshes are then merged for the MeshFilter and
 * MeshCollider. Each surface point comes from resolve, which combines circlePos with four Bezier
 * profiles sampled by normalized position along and across the channel.
 */
using UnityEngine;
using Assets.Core.Scripts.Extensions;
using Assets.Core.Scripts.Util;
using Assets.Core.Extensions;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralSlide : ProceduralBase
    {
        public Vector2 segments = new Vector2(2, 2);
        public float radius = 1;
        public float height = 5;
        public float width = 1;
        public float angleLength = 360;
        public float depth = 0.4f;
        public float slope = 1;
        public Vector4 heightOffset = Vector4.zero;
        public Vector2 uvScale = new Vector2(2, 2);

        public BezierCurve depthProgressionProfile = new BezierCurve(new[]
        {
            new BezierPoint() { Position = new Vector3(0, 0, 0), Handle2 = Vector3.right * 0.28f },
            new BezierPoint() { Position = new Vector3(0.5f, 0.5f, 0), Handle1 = Vector3.left * 0.28f, Handle2 = Vector3.right * 0.28f },
            new BezierPoint() { Position = new Vector3(1, 0, 0), Handle1 = Vector3.left * 0.28f }
        });

        public BezierCurve depthProfile = new BezierCurve(new[]
        {
            new BezierPoint() { Position = new Vector3(0, 0.5f, 0), Handle2 = Vector3.down * 0.28f },
            new BezierPoint() { Position = new Vector3(0.5f, 0.0f, 0), Handle1 = Vector3.left * 0.28f, Handle2 = Vector3.right * 0.28f},
            new BezierPoint() { Position = new Vector3(1, 0.5f, 0), Handle1 = Vector3.down * 0.28f }
        });

        public BezierCurve slopeProfile = new BezierCurve(new[]
        {
            new BezierPoint() { Position = new Vector3(0, 1,0), Handle2 = Vector3.right * 0.1f },
            new BezierPoint() { Position = new Vector3(1, 0,0 ), Handle1 = Vector3.left * 0.1f },
        });

        public BezierCurve heightProfile = new BezierCurve(new[]
        {
            new BezierPoint() { Position = new Vector3(0, 0.5f,0), Handle2 = Vector3.down * 0.28f },
            new BezierPoint() { Position = new Vector3(0.5f, 0.0f,0), Handle1 = Vector3.left * 0.28f, Handle2 = Vector3.right * 0.28f},
            new BezierPoint() { Position = new Vector3(1, 0.5f,0), Handle1 = Vector3.down * 0.28f }
        });

        void Awake()
        {
            Build();
        }

        public void Build()
        {
            var slideMesh = slide();
            var bottomMesh = bottom(slideMesh);

            GetComponent<MeshFilter>().mesh = new Mesh();
            // With mergeSubMeshes false, CombineMeshes keeps the surface and the underside as
            // separate submeshes, so each can take its own material.
            GetComponent<MeshFilter>().mesh.CombineMeshes(Combine(new Mesh[] { slideMesh, bottomMesh }), false);
            GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().mesh;
        }

        private Mesh slide()
        {
            // x columns run along the arc and y rows run across the width; id = i * y + j keeps
            // each column's rows together, and bottom() relies on that layout.
            int x = (int)(segments.x + 1);
            int y = (int)(segments.y + 1);

            Vector3[] verts = new Vector3[x * y];
            int[] tris = new int[verts.Length * 6];
            Vector2[] uvs = new Vector2[verts.Length];

            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    // Example: angleLength 360 with segments.x 2 gives 180° per column, and width
                    // 1 with segments.y 2 gives 0.5 per row.
                    float segmentStep = (angleLength / segments.x);
                    float depthStep = width / segments.y;

                    int id = i * y + j;

                    // Subtracting radius puts the start of the arc on the origin: at i = 0 a
                    // vertex lands at x = width/2 - j * depthStep.
                    verts[id] = resolve(i, segmentStep, x, j, depthStep, y) - Vector3.right * radius;
                    uvs[id] = new Vector2(i, j).Multiply(uvScale) * 0.25f;

                    if (i < x - 1 && j < y - 1)
                    {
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
            Mesh mesh = new Mesh()
            {
                vertices = verts,
                uv = uvs,
                triangles = tris
            };
            mesh.RecalculateNormals();

            return mesh;
        }

        /// <summary>
        /// Builds three strips of x vertex pairs: one along row 0, one along the last row, and a
        /// floor joining the two. Every lowered point drops by getOffset for its column.
        /// </summary>
        protected Mesh bottom(Mesh slide)
        {
            int x = (int)(segments.x + 1);
            int y = (int)(segments.y + 1);

            Vector3[] verts = new Vector3[x * 3 * 2];
            int[] tris = new int[(verts.Length - 2) * 3 * 3];

            //First Vertices
            for (int i = 0; i < x; i++)
            {
                int j = i * 2;
                // Index i * y is row 0 of column i; the pair holds the lowered point first and the
                // surface point second.
                verts[j + 1] = slide.vertices[i * y];
                verts[j] = slide.vertices[i * y] + Vector3.down * getOffset(i, x - 1);

                if (i < x - 1)
                {
                    int t2 = j + 1;
                    int t3 = j + 3;
                    int t4 = j + 2;
                    int t1 = j;

                    // Each column step bridges this pair to the next with triangles (j+1, j, j+2)
                    // and (j+1, j+2, j+3).
                    tris[j * 3] = t2;
                    tris[j * 3 + 1] = t1;
                    tris[j * 3 + 2] = t4;

                    tris[j * 3 + 3] = t2;
                    tris[j * 3 + 4] = t4;
                    tris[j * 3 + 5] = t3;
                }
            }

            //Last Vertices
            for (int i = 0; i < x; i++)
            {
                int j = (i + x) * 2;
                // Here the surface point comes first, the reverse of the first strip, so this
                // wall's winding faces the opposite way.
                verts[j] = slide.vertices[i * y + y - 1];
                verts[j + 1] = slide.vertices[i * y + y - 1] + Vector3.down * getOffset(i, x - 1);

                if (i < x - 1)
                {
                    int t2 = j + 1;
                    int t3 = j + 3;
                    int t4 = j + 2;
                    int t1 = j;

                    tris[j * 3] = t2;
                    tris[j * 3 + 1] = t1;
                    tris[j * 3 + 2] = t4;

                    tris[j * 3 + 3] = t2;
                    tris[j * 3 + 4] = t4;
                    tris[j * 3 + 5] = t3;
                }
            }

            //Top Vertices
            for (int i = 0; i < x; i++)
            {
                // Both points of a floor pair are lowered edge points, so this strip spans the
                // channel width at the foot of the walls.
                int j = (i + x + x) * 2;
                verts[j] = slide.vertices[i * y + y - 1] + Vector3.down * getOffset(i, x - 1);
                verts[j + 1] = slide.vertices[i * y] + Vector3.down * getOffset(i, x - 1);

                if (i < x - 1)
                {
                    int t2 = j + 1;
                    int t3 = j + 3;
                    int t4 = j + 2;
                    int t1 = j;

                    tris[j * 3] = t2;
                    tris[j * 3 + 1] = t1;
                    tris[j * 3 + 2] = t4;

                    tris[j * 3 + 3] = t2;
                    tris[j * 3 + 4] = t4;
                    tris[j * 3 + 5] = t3;
                }
            }

            Mesh mesh = new Mesh()
            {
                vertices = verts,
                triangles = tris,
            };
            mesh.RecalculateNormals();
            return mesh;
        }

        private float getOffset(int x, int w)
        {
            // heightOffset.w shifts where the profile starts and heightOffset.y trims its end; w -
            // heightOffset.w - heightOffset.y must not be zero.
            var pos = (x - (heightOffset.w)) / ((w - heightOffset.w - heightOffset.y));
            // The profile scales height minus heightOffset.x and z, then heightOffset.x is added.
            // Example: zero offsets, height 5 and a profile value of 0.5 give a 2.5 drop.
            var offset = (height - (heightOffset.x + heightOffset.z)) * heightProfile.Evaluate(pos, 30) + heightOffset.x;
            return offset;
        }

        /// <summary>
        /// The width and height parameters are column and row counts that shadow the fields, so the
        /// slide width and radius are read through this. depthPos runs from radius + width/2 at row
        /// 0 to radius - width/2 at the last row.
        /// </summary>
        private Vector3 resolve(int x, float xStep, int width, int y, float yStep, int height)
        {
            var depthPos = (this.width / 2f) + (this.radius - (y * yStep));
            var tempSlope = slope * (1f - slopeProfile.Evaluate(x / (width - 1f), 30));
            var tempDepth = depth * (1f - (depthProfile.Evaluate(y / (height - 1f), 30)));
            var depthProgression = depthProgressionProfile.Evaluate(x / (width - 1f), 30);
            Vector2 pos = circlePos(x, xStep, depthPos);

            // The drop adds slope times (1 - slopeProfile) along the arc to depth times (1 -
            // depthProfile) across it, the second term scaled by depthProgressionProfile along the
            // arc.
            return pos.ToXZ() + Vector3.down * (tempSlope + tempDepth * depthProgression);
        }

        private Vector2 circlePos(int i, float segmentAngle, float radius)
        {
            // Negating the angle makes the columns advance in the negative-angle direction of the
            // circle.
            float x = Mathf.Cos(-i * segmentAngle * Mathf.Deg2Rad) * radius;
            float y = Mathf.Sin(-i * segmentAngle * Mathf.Deg2Rad) * radius;
            return new Vector2(x, y);
        }
    }
}
