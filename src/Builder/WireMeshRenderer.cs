/*
 * Builds editor helper objects that outline a box or an uncapped cylinder with thin line objects,
 * and can add a see-through surface mesh. Both public builders compute points in the new root
 * object's local space. When fill is set, they turn a cube primitive into the surface by swapping
 * in a custom mesh. They then pass groups of four points to drawRect, which calls drawLine once
 * per side to place a scaled, rotated copy of the line prefab. The prefab, width and color are set
 * at construction and shared by every object built.
 */
using System;
using Assets.Core.Extensions;
using Assets.Scripts.Util;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Builder
{
    public class WireMeshRenderer
    {
        /// <summary>
        /// Copied once for every drawn edge; drawLine stretches its local x axis, so a line only
        /// spans start to end if its geometry runs one unit along +x from its pivot.
        /// </summary>
        private GameObject linePrefab;

        /// <summary>
        /// Used as the y and z scale of each line copy, so it is the line thickness in the root
        /// object's local units.
        /// </summary>
        private float lineWidth;

        /// <summary>
        /// Applied as is to lines, and with alpha 0.2 to filled surfaces.
        /// </summary>
        private Color color;
        public WireMeshRenderer(GameObject linePrefab, float lineWidth, Color color)
        {
            this.linePrefab = linePrefab;
            this.lineWidth = lineWidth;
            this.color = color;
        }

        /// <summary>
        /// Returns a box centred on cen with half-sizes ext; for example, cen (0,0,0) and ext
        /// (1,2,1) give corners from (-1,-2,-1) to (1,2,1).
        /// </summary>
        public GameObject CreateBounds(Vector3 cen, Vector3 ext, bool fill = false)
        {
            // Indices 0 to 3 are the bottom face (y - ext.y) and 4 to 7 the top, both in the same
            // order around the face, so corners i and i + 4 share x and z.
            var points = new Vector3[] {
                    new Vector3(cen.x - ext.x, cen.y - ext.y, cen.z - ext.z),
                    new Vector3(cen.x + ext.x, cen.y - ext.y, cen.z - ext.z),
                    new Vector3(cen.x + ext.x, cen.y - ext.y, cen.z + ext.z),
                    new Vector3(cen.x - ext.x, cen.y - ext.y, cen.z + ext.z),
                    new Vector3(cen.x - ext.x, cen.y + ext.y, cen.z - ext.z),
                    new Vector3(cen.x + ext.x, cen.y + ext.y, cen.z - ext.z),
                    new Vector3(cen.x + ext.x, cen.y + ext.y, cen.z + ext.z),
                    new Vector3(cen.x - ext.x, cen.y + ext.y, cen.z + ext.z),
                };
            GameObject instance;

            if (fill)
            {
                // The cube primitive supplies the MeshRenderer and MeshFilter; its own cube mesh
                // is replaced below.
                instance = GameObject.CreatePrimitive(PrimitiveType.Cube);
                instance.layer = LayerMask.NameToLayer("InGameEditor");
                instance.GetComponent<MeshRenderer>().material.SetupMaterialWithBlendMode(RenderModeUtils.Mode.Transparent);
                
                instance.GetComponent<MeshRenderer>().material.color = color.SetAlpha(0.2f);
                // Leaves the returned object without a collider; Destroy is deferred, so the
                // component is still present until the end of the current frame.
                Object.Destroy(instance.GetComponent<Collider>());

                var meshFilter = instance.GetComponent<MeshFilter>();
                var mesh = new Mesh();
                mesh.vertices = points;
                // Twelve triangles, two per face, indexing the corner layout above.
                mesh.triangles = new int[]
                {
                    0, 1, 2,
                    0, 2, 3,
                    1, 5, 6,
                    1, 6, 2,
                    2, 6, 7,
                    2, 7, 3,
                    3, 7, 4,
                    3, 4, 0,
                    0, 4, 5,
                    0, 5, 1,
                    4, 7, 6,
                    4, 6, 5,
                };

                meshFilter.mesh = mesh;
            }
            else
            {
                instance = new GameObject("Bounding Box");
            }
                // Runs for both branches: six faces of four lines each give 24 line children under
                // the root.
                drawRect(instance.transform, points[0], points[1], points[2], points[3]);
                drawRect(instance.transform, points[4], points[5], points[6], points[7]);
                drawRect(instance.transform, points[0], points[1], points[5], points[4]);
                drawRect(instance.transform, points[1], points[2], points[6], points[5]);
                drawRect(instance.transform, points[2], points[3], points[7], points[6]);
                drawRect(instance.transform, points[3], points[0], points[4], points[7]);

            return instance;
        }
        /// <summary>
        /// Builds segments side quads around the local y axis from y = 0 to y = height, with no
        /// caps; segments of zero or less produce no quads.
        /// </summary>
        public GameObject CreateCylinder(float height, float radius, int segments = 32, bool fill = false)
        {
            var points = new System.Collections.Generic.List<Vector3>();

            for (int i = 0; i < segments; i++)
            {
                // With the default 32 segments the step is 2π/32, about 0.196 radians.
                float angleStep = 2 * Mathf.PI / segments;
                float x1 = Mathf.Cos(i * angleStep) * radius;
                float z1 = Mathf.Sin(i * angleStep) * radius;
                Vector3 bottomVertex = new Vector3(x1, 0, z1);

                // Wraps the last segment back to index 0 so the ring closes; for example, i = 31
                // pairs with 0.
                int nextIndex = (i + 1) % segments;
                float x2 = Mathf.Cos(nextIndex * angleStep) * radius;
                float z2 = Mathf.Sin(nextIndex * angleStep) * radius;
                Vector3 nextBottomVertex = new Vector3(x2, 0, z2);

                // 添加点到列表中
                points.Add(bottomVertex);
                // Each segment adds four vertices in the order bottom i, bottom next, top next,
                // top i, so quad k starts at vertex 4k and 32 segments give 128 vertices.
                points.Add(nextBottomVertex);
                points.Add(nextBottomVertex + Vector3.up * height);
                points.Add(bottomVertex + Vector3.up * height);
            }

            var vertices = points.ToArray();
            GameObject instance;

            if (fill)
            {
                instance = GameObject.CreatePrimitive(PrimitiveType.Cube);
                instance.layer = LayerMask.NameToLayer("InGameEditor");
                instance.GetComponent<MeshRenderer>().material.SetupMaterialWithBlendMode(RenderModeUtils.Mode.Transparent);
                
                instance.GetComponent<MeshRenderer>().material.color = color.SetAlpha(0.2f);
                Object.Destroy(instance.GetComponent<Collider>());
                var trianglePoints = new System.Collections.Generic.List<int>();

                // Steps through the four-vertex groups; each becomes two triangles (i, i+1, i+2)
                // and (i, i+2, i+3) plus one outlined rectangle.
                for (int i = 0; i < vertices.Length; i += 4)
                {
                    Vector3 p1 = vertices[i];
                    Vector3 p2 = vertices[i + 1];
                    Vector3 p3 = vertices[i + 2];
                    Vector3 p4 = vertices[i + 3];

                    trianglePoints.Add(i);
                    trianglePoints.Add(i + 1);
                    trianglePoints.Add(i + 2);
                    trianglePoints.Add(i);
                    trianglePoints.Add(i + 2);
                    trianglePoints.Add(i + 3);
                    
                    // 绘制矩形的边
                    drawRect(instance.transform, p1, p2, p3, p4);
                }
                
                var meshFilter = instance.GetComponent<MeshFilter>();
                var mesh = new Mesh();
                mesh.vertices = vertices;
                // For the default 32 segments this is 64 triangles, covering only the sides.
                mesh.triangles = trianglePoints.ToArray();

                meshFilter.mesh = mesh;
            }
            else
            {
                // Same outline as the filled branch, without a surface, on an empty root.
                instance = new GameObject("Bounding Box");
                for (int i = 0; i < vertices.Length; i += 4)
                {
                    Vector3 p1 = vertices[i];
                    Vector3 p2 = vertices[i + 1];
                    Vector3 p3 = vertices[i + 2];
                    Vector3 p4 = vertices[i + 3];

                    // 绘制矩形的边
                    drawRect(instance.transform, p1, p2, p3, p4);
                }
            }
            return instance;
        }

        /// <summary>
        /// Joins a to b to c to d and back to a, so the points must be given in order around the
        /// rectangle.
        /// </summary>
        private void drawRect(Transform parent, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            drawLine(parent, a, b);
            drawLine(parent, b, c);
            drawLine(parent, c, d);
            drawLine(parent, d, a);
        }

        private void drawLine(Transform parent, Vector3 start, Vector3 end)
        {
            var dis = end - start;
            // The position, scale and rotation below are local to parent, so the points passed in
            // are in the root object's space.
            var instance = parent.transform.InstantiateChild<Transform>(linePrefab.transform);
            // Renderer.material gives this copy its own material instance, so setting its color
            // leaves the prefab's material unchanged.
            instance.GetComponent<MeshRenderer>().material.color = color;
            instance.localPosition = start;
            instance.localScale = new Vector3(dis.magnitude, lineWidth, lineWidth);
            // Turns the local x axis toward end, so the x scale of dis.magnitude reaches from
            // start to end; for example, start (0,0,0) and end (0,3,0) give a line of length 3
            // pointing up.
            instance.localRotation = Quaternion.FromToRotation(Vector3.right, dis);
        }
    }
}
