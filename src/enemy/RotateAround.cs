/*
 * Spins the object about Axis at Speed degrees per second, in local or world space according to
 * Space.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public class RotateAround : MonoBehaviour
    {
        public Vector3 Axis;
        public float Speed;

        public Space Space = Space.Self;

        public void Update()
        {
            this.transform.Rotate(Axis, Speed * Time.deltaTime, Space);
        }
    }
}
