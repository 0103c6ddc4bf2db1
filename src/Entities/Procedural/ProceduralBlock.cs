/*
 * Generates a one-unit-wide block mesh on Awake and on each call to Build. The mesh has a top that
 * can tilt down toward the back and four vertical walls, split into two submeshes: the top and the
 * walls. It also adds a collider that fits the shape. The geometry spans x 0 to 1 and z 0 to -1
 * and hangs down from y 0, while the object's local scale feeds the top's texture extent. Build
 * replaces both the MeshFilter's mesh and the colliders, so it can be run again after the public
 * fields change.
 */
using UnityEngine;
using Assets.Core.Extensions;
using RTEditor;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralBlock : ProceduralBase
    {
        /// <summary>
        /// Texture tiling factor for the top face; Build combines it with the object's local scale.
        /// </summary>
        public Vector2 uv = new Vector2(2, 2);
        /// <summary>
        /// Depth of every wall below its top edge; the wall at z -1 starts slope lower, so its
        /// bottom sits at -height - slope.
        /// </summary>
        public float height = 1f;
        /// <summary>
        /// How far the back edge of the top drops below the front edge at y 0; any value above zero
        /// also switches the collider from a box to a mesh.
        /// </summary>
        public float slope;

        void Awake()
        {
            Build();
        }

        /// <summary>
        /// Rebuilds the mesh and collider from the current uv, height, slope and local scale, and
        /// needs a MeshFilter on the same object.
        /// </summary>
        public void Build()
        {
            // Wall at z 0: top corners at y 0, bottom corners height below.
            Vector3[] frontVertices = new Vector3[] { 
                new Vector3(0, 0, 0),
                new Vector3(1, 0, 0),
                new Vector3(0, -height, 0),
                new Vector3(1, -height, 0) 
            };

            // Top face corners; the back pair sits at z -1 and is lowered by slope.
            Vector3[] upVertices = new Vector3[] {
                new Vector3(0, 0, 0),
                new Vector3(1, 0, 0),
                new Vector3(0, -slope, -1),
                new Vector3(1, -slope, -1),
            };

            // Wall at z -1, running from the lowered top edge down by height.
            Vector3[] slopeVertices = new Vector3[] {
                new Vector3(0, -slope, -1),
                new Vector3(1, -slope, -1),
                new Vector3(1, -height - slope, -1),
                new Vector3(0, -height - slope, -1),
            };

            // Twenty vertices as five quads of four: the top, then the walls at z -1, z 0, x 0 and
            // x 1. Each face keeps its own copies of shared corners so it can carry its own
            // normal, and the triangle lists below index these groups in steps of 4.
            Vector3[] allVertices = new Vector3[] {
                frontVertices[0],
                frontVertices[1],
                upVertices[3],
                upVertices[2],
                upVertices[2],
                upVertices[3],
                slopeVertices[2],
                slopeVertices[3],
                frontVertices[1],
                frontVertices[0],
                frontVertices[2],
                frontVertices[3],
                frontVertices[0],
                upVertices[2],
                slopeVertices[3],
                frontVertices[2],
                upVertices[3],
                frontVertices[1],
                frontVertices[3],
                slopeVertices[2]
            };

            // One normal per vertex, matched group by group to allVertices; the top keeps
            // Vector3.up even when slope tilts it.
            Vector3[] normals = new Vector3[] {
                //Top
                Vector3.up,
                Vector3.up,
                Vector3.up,
                Vector3.up,
                //Slope
                Vector3.back,
                Vector3.back,
                Vector3.back,
                Vector3.back,
                //Behind
                Vector3.forward,
                Vector3.forward,
                Vector3.forward,
                Vector3.forward,
                //Left
                Vector3.left,
                Vector3.left,
                Vector3.left,
                Vector3.left,
                //Right
                Vector3.right,
                Vector3.right,
                Vector3.right,
                Vector3.right,
            };

            // Top-face UV extent is the local scale taken through FromXZ, multiplied by uv, then
            // quartered; for example, a product of (4, 2) gives (1, 0.5).
            Vector2 uvScale = transform.localScale.FromXZ().Multiply(uv) * 0.25f;
            // Only the top quad is mapped, with v running negative toward the back; every wall
            // vertex samples UV (0, 0).
            Vector2[] allUvs = new Vector2[] {
                //Top
                 new Vector2(0 ,0),
                 new Vector2(uvScale.x, 0),
                 new Vector2(uvScale.x, -uvScale.y),
                 new Vector2(0, -uvScale.y),

                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,

                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,

                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,

                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,
                 Vector2.zero,
            };

            // Submesh 0: the top quad split along its 1-3 diagonal.
            int[] topTriangles = new int[]
                { 0, 1, 3, 1, 2, 3};

            // Submesh 1: wall quad n uses vertices 4n to 4n+3 in the same two-triangle pattern as
            // the top.
            int[] sideTriangles = new int[] {
                4, 5, 7, 5, 6, 7,
                8, 9, 11, 9, 10, 11,
                12, 13, 15, 13, 14, 15,
                16, 17, 19, 17, 18, 19 };

            // subMeshCount has to be 2 before SetTriangles fills index 1; having two submeshes
            // lets the renderer give the top its own material.
            Mesh mesh = new Mesh() {
                vertices = allVertices,
                uv = allUvs,
                normals = normals,
                subMeshCount = 2
            };
            mesh.SetTriangles(topTriangles, 0);
            mesh.SetTriangles(sideTriangles, 1);

            // Existing colliders are removed first, so repeated Build calls don't stack colliders.
            this.gameObject.RemoveAllColliders();
            // A tilted top needs the exact mesh shape as its collider; a flat block fits a box.
            if (slope > 0)
            {
                var collider = this.gameObject.AddComponent<MeshCollider>();
                collider.sharedMesh = mesh;
            }
            else
            {
                var boxCollider = this.gameObject.AddComponent<BoxCollider>();
                // The box spans x 0 to 1, y -height to 0 and z -1 to 0; with height 2 its center
                // is (0.5, -1, -0.5).
                boxCollider.center = new Vector3(1f, -height, -1f) / 2f;
                boxCollider.size = new Vector3(1f, height, 1f);
            }

            // Each Build call hands the renderer a freshly created mesh.
            var meshFilter = GetComponent<MeshFilter>();
            meshFilter.mesh = mesh;
        }
    }
}
