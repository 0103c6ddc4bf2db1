using UnityEngine;

namespace Assets.Base.Scripts
{
    // Shifts the camera by Offset (world space) on top of wherever it is placed (e.g. by Follow):
    // the shift is taken away before the frame's updates and put back after them.
    public class OffsetCamera : MonoBehaviour
    {
        public Vector3 Offset;

        private Vector3 applied;

        private void Update()
        {
            transform.position -= applied;
            applied = Vector3.zero;
        }

        private void LateUpdate()
        {
            applied = Offset;
            transform.position += applied;
        }
    }
}
