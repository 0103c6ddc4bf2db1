/*
 * Runs in LateUpdate, after every Update of the frame. It reads the target position, eases this
 * transform towards that position plus offset, and turns it to face the target.
 */
using UnityEngine;

namespace Assets.Core.Scripts.Camera
{
    // Keeps the camera at Offset from the followed transform (or targetPosition) and looking at it.
    public class Follow : MonoBehaviour
    {
        public Transform Following;
        public Vector3 targetPosition;
        public bool SmoothFollow = true;
        public float Smoothing = 5f;

        [SerializeField] private Vector3 offset = new Vector3(0, 8, -8);

        public Vector3 Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private void LateUpdate()
        {
            if (Following != null)
                targetPosition = Following.position;

            var desired = targetPosition + offset;
            // Lerp covers Smoothing * deltaTime of the remaining gap each frame, e.g. about 8% at
            // 5 and 60 fps; a factor of 1 or more snaps straight to the position.
            transform.position = SmoothFollow ? Vector3.Lerp(transform.position, desired, Smoothing * Time.deltaTime) : desired;
            transform.LookAt(targetPosition);
        }
    }
}
