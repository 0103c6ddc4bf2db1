/*
 * Generates a straight slide mesh: Awake calls Build, which checks the offsets, makes a grid
 * surface with slide, hangs an underside from it with niceBottom, and combines both into the
 * MeshFilter's mesh, which the MeshCollider then also uses. The surface is a column-major grid
 * sized by size.x and size.z, with each column dropped by slope times slopeProfile. The depth
 * profile of the underside comes from getOffset2, which fits heightProfile between the
 * heightOffset insets and falls back to full depth outside them; bottomVertex turns those unit
 * values into positions under the surface. Build is public and destroys the current filter mesh
 * before replacing it.
 */
#region Using Directives

using System;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Util;
using UnityEngine;

using Random = UnityEngine.Random;

#endregion

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralSlideStraight : ProceduralBase
    {
        /// <summary>
        /// x is the width across columns, z the length along rows, and y the full depth of the
        /// underside, used by bottomVertex and by the offset checks.
        /// </summary>
        public Vector3 size = new Vector3(2, 5, 2);
        /// <summary>
        /// Each column is lowered by slope times slopeProfile, sampled at the column's fraction
        /// across the width; both points of the default profile sit at y = 1.
        /// </summary>
        public float slope = 1;
        public Vector2 uvScale = new Vector2(2, 2);
        public BezierCurve slopeProfile = new BezierCurve(
            new[] {
                new BezierPoint {
                    Position = new Vector3(0, 1)
                },
                new BezierPoint {
                    Position = new Vector3(1, 1)
                }
            });

        public Vector2 segments = new Vector2(2, 2);
        /// <summary>
        /// Insets for the underside: x top and z bottom, taken as fractions of size.y, and w left
        /// and y right, taken as fractions of size.x, all applied in getOffset2.
        /// </summary>
        public Vector4 heightOffset = Vector4.zero;
        public BezierCurve heightProfile = new BezierCurve(
            new[] {
                new BezierPoint {
                    Position = new Vector3(0, 0.5f),
                    Handle2 = Vector3.down * 0.28f
                },
                new BezierPoint {
                    Position = new Vector3(0.5f, 0),
                    Handle1 = Vector3.left * 0.28f,
                    Handle2 = Vector3.right * 0.28f
                },
                new BezierPoint {
                    Position = new Vector3(1, 0.5f),
                    Handle1 = Vector3.down * 0.28f
                }
            });

        private void Awake()
        {
            Build();
        }

        public void Build()
        {
            // With positive sizes, these checks keep the remaining spans in getOffset2 above zero,
            // so its divisions by ost.x are valid and the curve fits inside the box.
            if (heightOffset.x + heightOffset.z >= size.y)
                throw new InvalidOperationException("Top or Bottom offsets are bigger than Height");
            if (heightOffset.w + heightOffset.y >= size.x)
                throw new InvalidOperationException("Left or Right offsets are bigger than Width");

            var slide = this.slide();
            var bottomMesh = this.niceBottom(slide);

            // The current mesh is destroyed before a fresh one is assigned, so a rebuild doesn't
            // leave the previous mesh behind.
            Destroy(GetComponent<MeshFilter>().mesh);
            GetComponent<MeshFilter>().mesh = new Mesh();
            // mergeSubMeshes is false, so each combine instance stays a separate submesh of the
            // result.
            GetComponent<MeshFilter>().mesh.CombineMeshes(Combine(slide, bottomMesh), false);
            // Assigned after combining, so the collider takes the finished geometry.
            GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().mesh;
            // The two temporary meshes are no longer needed once they are combined.
            Destroy(slide);
            Destroy(bottomMesh);
        }

        /// <summary>
        /// Builds a w by h grid in which vertex (x, y) sits at index x * h + y; niceBottom relies
        /// on this layout to find the first row (x * h) and the last row (x * h + h - 1) of each
        /// column.
        /// </summary>
        private Mesh slide()
        {
            int w = (int)segments.x + 1;
            int h = (int)segments.y + 1;
            var v = new Vector3[w * h];
            var t = new int[v.Length * 6];
            var u = new Vector2[v.Length];

            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                {
                    float _w = size.x / segments.x;
                    float _h = size.z / segments.y;

                    var i = x * h + y;
                    v[i] = resolve(x, _w, w, y, _h, h);
                    // UVs follow grid indices rather than world size, scaled by uvScale and then
                    // by a quarter.
                    u[i] = new Vector2(x, y).Multiply(uvScale) * 0.25f;

                    // Quads are emitted only from vertices that have both a next column and a next
                    // row, six indices at i * 6; with h = 3, vertex (0, 0) writes triangles (1, 0,
                    // 3) and (1, 3, 4).
                    if (x < w - 1 && y < h - 1)
                    {
                        var v1 = x * h + (y + 1);
                        var v2 = (x + 1) * h + (y + 1);
                        var v3 = (x + 1) * h + y;
                        var v4 = x * h + y;

                        t[i * 6 + 0] = v1;
                        t[i * 6 + 1] = v4;
                        t[i * 6 + 2] = v3;

                        t[i * 6 + 3] = v1;
                        t[i * 6 + 4] = v3;
                        t[i * 6 + 5] = v2;
                    }
                }

            var slide = new Mesh
            {
                vertices = v,
                triangles = t,
                uv = u
            };
            slide.RecalculateNormals();

            return slide;
        }

        /// <summary>
        /// Rows run toward negative z; e.g. size (2, 5, 2) with segments (2, 2) gives steps of 1,
        /// so grid point (1, 1) lands at (1, -offset, -1). With a single column, width - 1 is 0,
        /// which makes the profile parameter 0/0, i.e. NaN.
        /// </summary>
        private Vector3 resolve(int x, float xStep, int width, int y, float yStep, int height)
        {
            float offset = slope * slopeProfile.Evaluate((float)x / (width - 1));

            return new Vector3(x * xStep, 0, -y * yStep) + Vector3.down * offset;
        }

        /// <summary>
        /// Writes three strips of two vertices per column, advancing i by 2 per column so the
        /// strips follow each other. The first strip hangs below the last row, the second joins the
        /// lowered last and first rows, and the third rises from the lowered first row back to the
        /// surface. The third strip lists the lowered point before the surface point, the opposite
        /// of the first strip, so its triangles wind the other way.
        /// </summary>
        protected Mesh niceBottom(Mesh slide)
        {
            var w = (int)(segments.x + 1);
            var h = (int)(segments.y + 1);
            var v = new Vector3[w * 3 * 2];
            var t = new int[(v.Length - 2) * 3 * 3];

            int i = 0;

            // side 1
            for (int x = 0; x < w; x++)
            {
                var offset = getOffset2(x, w - 1);

                v[i] = slide.vertices[x * h + h - 1];
                v[i + 1] = bottomVertex(offset, slide.vertices[x * h + h - 1]);

                if (x < w - 1)
                {
                    var _i = i + 1;
                    var _i1 = i + 3;
                    var _i2 = i + 2;
                    var _i3 = i;

                    t[i * 3 + 0] = _i;
                    t[i * 3 + 1] = _i3;
                    t[i * 3 + 2] = _i2;

                    t[i * 3 + 3] = _i;
                    t[i * 3 + 4] = _i2;
                    t[i * 3 + 5] = _i1;
                }

                i += 2;
            }

            // side 2
            for (int x = 0; x < w; x++)
            {
                var offset = getOffset2(x, w - 1);

                v[i] = bottomVertex(offset, slide.vertices[x * h + h - 1]);
                v[i + 1] = bottomVertex(offset, slide.vertices[x * h]);

                if (x < w - 1)
                {
                    var _i = i + 1;
                    var _i1 = i + 3;
                    var _i2 = i + 2;
                    var _i3 = i;

                    t[i * 3 + 0] = _i;
                    t[i * 3 + 1] = _i3;
                    t[i * 3 + 2] = _i2;

                    t[i * 3 + 3] = _i;
                    t[i * 3 + 4] = _i2;
                    t[i * 3 + 5] = _i1;
                }

                i += 2;
            }

            // bottom
            for (int x = 0; x < w; x++)
            {
                var offset = getOffset2(x, w - 1);

                v[i] = bottomVertex(offset, slide.vertices[x * h]);
                v[i + 1] = slide.vertices[x * h];

                if (x < w - 1)
                {
                    var _i = i + 1;
                    var _i1 = i + 3;
                    var _i2 = i + 2;
                    var _i3 = i;

                    t[i * 3 + 0] = _i;
                    t[i * 3 + 1] = _i3;
                    t[i * 3 + 2] = _i2;

                    t[i * 3 + 3] = _i;
                    t[i * 3 + 4] = _i2;
                    t[i * 3 + 5] = _i1;
                }

                i += 2;
            }

            var bottomMesh = new Mesh
            {
                vertices = v,
                triangles = t
            };
            bottomMesh.RecalculateNormals();

            return bottomMesh;
        }

        /// <summary>
        /// Curve x picks the horizontal position across the full width instead of the column's own
        /// x, and curve y is a depth below the surface point measured in size.y; e.g. off (0.5, 1)
        /// with size (2, 5, 2) puts the point at x = 1, five units under the surface.
        /// </summary>
        private Vector3 bottomVertex(Vector3 off, Vector3 slideVertex)
        {
            return new Vector3(off.x * size.x, off.y * -size.y + slideVertex.y, slideVertex.z);
        }

        /// <summary>
        /// Converts column x of 0..w to a width fraction, then rescales it into the span left
        /// between the w and y insets. With size.x = 2, w and y insets of 0.5 and w = 2, the span
        /// is 0.5 and osTx is 0.25. Then x = 1 maps to 0.5 and samples the curve, while x = 0 maps
        /// to -0.5 and x = 2 to 1.5, both of which fall outside.
        /// </summary>
        private Vector3 getOffset2(int x, int w)
        {
            float xwTs = (float)x / w;
            float osTx = heightOffset.w / size.x;
            float osTy = heightOffset.y / size.x;
            float osTs = heightOffset.x / size.y;
            float osTe = heightOffset.z / size.y;

            var ost = new Vector2(1 - osTx - osTy, 1 - osTs - osTe);

            xwTs /= ost.x;
            xwTs -= (osTx / ost.x);

            // Columns outside the inset span get full depth (y = 1) at their own width fraction.
            if (xwTs < 0 || xwTs > 1)
                return new Vector3((float)x / w, 1);

            var retval = heightProfile.GetPointAt(xwTs);

            // Curve y is squeezed between the top and bottom insets and curve x between the left
            // and right ones, so the result stays in unit fractions of the box for bottomVertex.
            retval.y *= ost.y;
            retval.y += osTs;

            retval.x *= ost.x;
            retval.x += osTx;

            return retval;
        }
    }
}
