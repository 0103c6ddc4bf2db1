using UnityEngine;

namespace Assets.Core.Scripts.Camera
{
    // Billboard: turns the object the same way as the camera, so that it faces it.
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
