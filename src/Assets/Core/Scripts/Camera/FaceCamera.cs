/*
 * Each LateUpdate, copies the assigned camera's world rotation onto this object; nothing happens
 * without a camera.
 */
using UnityEngine;

namespace Assets.Core.Scripts.Camera
{
    public class FaceCamera : MonoBehaviour
    {
        public UnityEngine.Camera Camera;

        private void LateUpdate()
        {
            if (Camera != null)
                transform.rotation = Camera.transform.rotation;
        }
    }
}
