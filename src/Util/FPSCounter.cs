/*
 * Estimates frames per second from the average duration of the last 100 frames, which are kept in
 * a ring buffer with a running sum.
 */
using UnityEngine;

namespace Assets.Scripts.Util
{
    public class FPSCounter : MonoBehaviour
    {
        public double FPS { get; private set; }

        private double frameSum = 0;
        private int framePosition = 0;

        private readonly float[] frames = new float[100];

        // Update is called once per frame
        private void Update()
        {
            // Removing the slot's old value keeps frameSum equal to the buffer total. Unfilled
            // slots count as zero, so a first frame of 0.02 s gives 1 / (0.02 / 100) = 5000 FPS.
            frameSum -= frames[framePosition];
            frameSum += Time.deltaTime;
            frames[framePosition] = Time.deltaTime;

            framePosition = (framePosition + 1) % frames.Length;

            FPS = 1.0 / (frameSum / frames.Length);
        }
    }
}
