/*
 * Builds the closed underside of a procedural slide from a slide surface mesh that is already
 * built. Both bottom and niceBottom read that surface, whose vertices are laid out column by
 * column with segments.y + 1 rows each. Each method emits three strips of two vertices per column:
 * one below the first row, one below the last row, and one joining the two lowered edges. How far
 * each column hangs comes from getOffset, which samples heightProfile across the columns and
 * scales it by height and heightOffset; niceBottom instead places the lower points of its first
 * strip with getOffset2. Each call returns a new Mesh with recalculated normals.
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
    public class ProceduralSlideBase : ProceduralBase
    {
        /// <summary>
        /// Quad counts across (x) and along (y) the slide; the code truncates each to int and adds
        /// one, so (2, 2) gives a 3 by 3 vertex grid.
        /// </summary>
        public Vector2 segments = new Vector2(2, 2);
        public float height = 5;
        /// <summary>
        /// Insets used by getOffset: x is added to every hang depth and, together with z, is taken
        /// off height; w and y trim the column range that the profile is stretched over.
        /// </summary>
        public Vector4 heightOffset = Vector4.zero;
        /// <summary>
        /// The default curve runs from (0, 0.5) down to (0.5, 0) and back up to (1, 0.5), and is
        /// sampled left to right across the columns.
        /// </summary>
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

        /// <summary>
        /// Reads slide.vertices at x * h for the first row and at x * h + h - 1 for the last, so
        /// the surface must be built column-major with the same segments.
        /// </summary>
        protected Mesh bottom(Mesh slide)
        {
            var w = (int)(segments.x + 1);
            var h = (int)(segments.y + 1);
            // Holds three strips of 2 * w vertices; with segments (2, 2), w is 3, and indices 0-5,
            // 6-11 and 12-17 hold side 1, side 2 and the bottom.
            var v = new Vector3[w * 3 * 2];
            var t = new int[(v.Length - 2) * 3 * 3];

            // side 1
            for (int x = 0; x < w; x++)
            {
                // The even slot holds the lowered point and the odd slot the surface point; side 2
                // stores them the other way round, which flips the winding of its triangles so
                // they face the opposite way.
                var i = x * 2;
                v[i + 1] = slide.vertices[x * h];
                v[i] = slide.vertices[x * h] + Vector3.down * getOffset(x, w - 1);

                // The last column has no neighbour to its right, so it only contributes vertices.
                // Each quad writes six indices starting at i * 3; e.g. x = 1 gives i = 2 and fills
                // t[6..11] with triangles (3, 2, 4) and (3, 4, 5).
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
            }

            // side 2
            for (int x = 0; x < w; x++)
            {
                // Offset by one strip (2 * w), so side 2 follows side 1 in both v and t.
                var i = (x + w) * 2;
                v[i] = slide.vertices[x * h + h - 1];
                v[i + 1] = slide.vertices[x * h + h - 1] + Vector3.down * getOffset(x, w - 1);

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
            }

            // bottom
            for (int x = 0; x < w; x++)
            {
                var i = (x + w + w) * 2;
                // Both points are lowered, so this strip spans from the hang of the last row to
                // the hang of the first row, closing the underside.
                v[i] = slide.vertices[x * h + h - 1] + Vector3.down * getOffset(x, w - 1);
                v[i + 1] = slide.vertices[x * h] + Vector3.down * getOffset(x, w - 1);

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
        /// Uses the same layout and triangles as bottom; only the lower points of side 1 differ.
        /// </summary>
        protected Mesh niceBottom(Mesh slide)
        {
            var w = (int)(segments.x + 1);
            var h = (int)(segments.y + 1);
            var v = new Vector3[w * 3 * 2];
            var t = new int[(v.Length - 2) * 3 * 3];

            // side 1
            for (int x = 0; x < w; x++)
            {
                var i = x * 2;
                v[i + 1] = slide.vertices[x * h];

                var offset = getOffset2(x, w - 1);
                var vertex = slide.vertices[x * h];
                // x comes from the curve point scaled to column units (w - 1) rather than from the
                // surface, and y is the curve's y times -height, one unit further down; z is kept
                // from the surface vertex.
                vertex.x = offset.x * (w - 1);
                vertex.y = offset.y * -height - 1;

                v[i] = vertex;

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
            }

            // side 2
            for (int x = 0; x < w; x++)
            {
                var i = (x + w) * 2;
                v[i] = slide.vertices[x * h + h - 1];
                v[i + 1] = slide.vertices[x * h + h - 1] + Vector3.down * getOffset(x, w - 1);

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
            }

            // bottom
            for (int x = 0; x < w; x++)
            {
                var i = (x + w + w) * 2;
                v[i] = slide.vertices[x * h + h - 1] + Vector3.down * getOffset(x, w - 1);
                v[i + 1] = slide.vertices[x * h] + Vector3.down * getOffset(x, w - 1);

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
        /// Maps column x of 0..w onto the profile after removing the w and y insets, then scales
        /// the sample so that 0 gives heightOffset.x and 1 gives height - heightOffset.z. E.g. with
        /// zero offsets, w = 2 and x = 1, p is 0.5 and the depth is height times the profile at
        /// 0.5. With w of 0 and zero insets the divisor is 0, and float division yields infinity or
        /// NaN rather than throwing.
        /// </summary>
        private float getOffset(int x, int w)
        {
            var p = (x - heightOffset.w) / (w - heightOffset.w - heightOffset.y);
            var offset = ((height - (heightOffset.x + heightOffset.z)) *
                heightProfile.Evaluate(p)) + heightOffset.x;

            return offset;
        }

        private Vector3 getOffset2(int x, int w)
        {
            // The float cast keeps the parameter fractional; integer division would give 0 for
            // every column but the last.
            return heightProfile.GetPointAt(x / (float)w);
        }
    }
}
