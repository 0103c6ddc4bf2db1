/*
 * A base for procedural meshes. Combine merges the given meshes into a fresh mesh on this object's
 * MeshFilter, and the selection gizmo draws each vertex with its normal.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Entities.Procedural
{
    public class ProceduralBase : MonoBehaviour
    {
        protected CombineInstance[] Combine(params Mesh[] meshes)
        {
            CombineInstance[] combine = new CombineInstance[meshes.Length];

            for(int i = 0; i < meshes.Length; ++i)
            {
                combine[i].mesh = meshes[i];
                // With an identity matrix, each input mesh is merged in its own local coordinates.
                combine[i].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
                
                // NaN coordinates become 0 and are written back into the source mesh, so the
                // caller's meshes are modified too.
                combine[i].mesh.vertices = combine[i].mesh.vertices.Select(v => new Vector3(!float.IsNaN(v.x) ? v.x : 0, !float.IsNaN(v.y) ? v.y : 0, !float.IsNaN(v.z) ? v.z : 0)).ToArray();
            }
            var mesh = GetComponent<MeshFilter>();

            mesh.mesh = new Mesh();
            // Passing false keeps each input as a separate submesh, giving one submesh per mesh.
            mesh.mesh.CombineMeshes(combine, false);

            return combine;
        }

        private void OnDrawGizmosSelected()
        {
            var mesh = GetComponent<MeshFilter>().mesh;
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                var vertexPosition = transform.TransformPoint(mesh.vertices[i]);
                var normal = transform.rotation * mesh.normals[i];

                // The color runs from blue at the first vertex toward red at the last, which shows
                // vertex order.
                Gizmos.color = Color.Lerp(Color.blue, Color.red, (float)i / mesh.vertices.Length);
                Gizmos.DrawSphere(vertexPosition, 0.03f);
                Gizmos.color = Color.Lerp(Color.blue, Color.red, (float)i / mesh.vertices.Length);
                Gizmos.DrawLine(vertexPosition, vertexPosition + normal);
                Gizmos.DrawSphere(vertexPosition + normal, 0.01f);
            }
        }
    }
}
