using UnityEngine;

namespace Shared.Scripts
{
    public static class RigidbodyExtensions
    {
        public static void Stop(this Rigidbody rigidbody)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }
}
