/*
 * Builds a closed tube mesh that follows a Bezier path. At each of segments.x+1 stations,
 * slopeProfile gives a curve parameter in x and a lift in y. curveXZ is sampled at that parameter
 * and moved from its XY plane onto world XZ. A ring of segments.y vertices is swept at innerRadius
 * about the local tangent, and triangles stitch each ring to the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Assets.Core.Scripts.Util;
using Assets.Core.Extensions;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralRail : ProceduralBase
    {
        private IEnumerator coroutine;

        public Vector2 segments = new Vector2(12, 12);
        public float innerRadius = 1;
        public BezierCurve curveXZ = new BezierCurve(new[] {
            new BezierPoint() {Position = new Vector3(0, 0, 0), Handle2 = Vector3.up * 0.2761424f},
            new BezierPoint() {Position = new Vector3(1, 1, 0), Handle1 = Vector3.left * 0.2761424f}
        });
        public BezierCurve slopeProfile = new BezierCurve(new[] {
            new BezierPoint() {Position = new Vector3(0, 0, 0)},
            new BezierPoint() {Position = new Vector3(1, 0, 0)}
        });
        public Vector2 curveSize = Vector2.one;
        public float slope = 1;

        void Awake()
        {
            Build();
        }

        public void Build()
        {
            // Because closed is fixed true, each ring has exactly segments.y vertices with no
            // duplicate seam vertex, and the triangle indices wrap around.
            bool closed = true;

            int w = (int)(segments.x + 1);
            int h = (int)(segments.y + 1);

            if (closed)
                h -= 1;

            Vector3[] verts = new Vector3[w * h];
            int[] tris = new int[verts.Length * 6];

            for (int x = 0; x < w; x++)
            {
                // x / segments.x walks from 0 to 1 across the stations; slope scales only the
                // profile's y.
                var slopedCenter = slopeProfile.GetPointAt(x / segments.x, true).Multiply(new Vector3(1, slope, 1));
                // Sampling 0.0001 before and after the station gives a finite-difference tangent
                // for the ring axis; subtracting Vector3.down raises the center by the sloped
                // height.
                var centerPos = curveXZ.GetPointAt(slopedCenter.x - 0.0001f, true).Multiply((Vector3)curveSize).FromXY().ToXZ() - Vector3.down * slopedCenter.y;
                var centerPos2 = curveXZ.GetPointAt(slopedCenter.x, true).Multiply((Vector3)curveSize).FromXY().ToXZ() - Vector3.down * slopedCenter.y;
                var centerPos3 = curveXZ.GetPointAt(slopedCenter.x + 0.0001f, true).Multiply((Vector3)curveSize).FromXY().ToXZ() - Vector3.down * slopedCenter.y;

                var normal = centerPos3 - centerPos;
                for (int y = 0; y < h; y++)
                {
                    int id = x * h + y;

                    // Each ring vertex starts innerRadius above the center and is turned about the
                    // tangent by y * 360/segments.y degrees, so segments.y = 12 gives 30° steps.
                    verts[id] = RotatePointAroundPivot(centerPos2 + Vector3.up * innerRadius, -normal, centerPos2, y * (360 / segments.y));

                    if (x < w - 1)
                    {
                        if (y < h - 1 || (closed && y < h))
                        {
                            // The modulo joins the last ring vertex back to vertex 0: with
                            // segments.y = 12, y = 11 links to y = 0.
                            int a = (x * h) + (y + 1) % (int)segments.y;
                            int b = ((x + 1) * h) + (y + 1) % (int)segments.y;
                            int c = ((x + 1) * h) + y;
                            int d = (x * h) + y;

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
            }

            Mesh mesh = new Mesh()
            {
                vertices = verts,
                triangles = tris
            };
            mesh.RecalculateNormals();
            mesh.RecalculateTangents();

            GetComponent<MeshFilter>().mesh = mesh;
            GetComponent<MeshCollider>().sharedMesh = mesh;
        }

        IEnumerator resetScaleBack(Vector3 tempScale)
        {
            yield return new WaitForEndOfFrame();
            transform.localScale = tempScale;
            coroutine = null;
        }

        /// <summary>
        /// Moves the point into pivot-relative space, rotates it by angles degrees about axis, and
        /// moves it back.
        /// </summary>
        public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 axis, Vector3 pivot, float angles)
        {
            return Quaternion.AngleAxis(angles, axis) * (point - pivot) + pivot;
        }
    }
}
