/*
 * Render queues payloads and starts at most one coroutine at a time. That coroutine waits for the
 * end of the frame and then drains the queue, so every job added before then is captured in the
 * same pass. For each job a subclass sets up the camera in OnPreSnapshot; the camera is then
 * rendered and read back into a new texture, which OnPostSnapshot receives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.Scripts.Camera
{
    // Renders the camera into its target texture for each queued job, at the end of the frame.
    public abstract class CameraSnapshot<T> : MonoBehaviour
    {
        public class RenderJob<TPayload>
        {
            public TPayload Payload;
        }

        private readonly Queue<RenderJob<T>> jobs = new Queue<RenderJob<T>>();
        /// <summary>
        /// True from the first Render until the queue is drained; it keeps a second coroutine from
        /// starting.
        /// </summary>
        private bool processing;
        private UnityEngine.Camera cam;

        protected UnityEngine.Camera Camera
        {
            get
            {
                if (cam == null)
                    cam = GetComponent<UnityEngine.Camera>();
                return cam;
            }
        }

        public void Render(T payload)
        {
            var job = new RenderJob<T> {Payload = payload};
            jobs.Enqueue(job);
            OnJobAdded(job);
            if (!processing)
            {
                processing = true;
                StartCoroutine(ProcessJobs());
            }
        }

        private IEnumerator ProcessJobs()
        {
            yield return new WaitForEndOfFrame();
            // Draining with while also picks up jobs that the hooks enqueue during this pass.
            while (jobs.Count > 0)
                Snapshot(jobs.Dequeue());
            processing = false;
        }

        private void Snapshot(RenderJob<T> job)
        {
            OnPreSnapshot(job);
            var target = Camera.targetTexture;
            Camera.Render();
            // ReadPixels reads from RenderTexture.active, so the target is made active only for
            // the read and the previous one is restored.
            var previous = RenderTexture.active;
            RenderTexture.active = target;
            var texture = new Texture2D(target.width, target.height);
            texture.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
            texture.Apply();
            RenderTexture.active = previous;
            OnPostSnapshot(job, texture);
        }

        protected virtual void OnJobAdded(RenderJob<T> job)
        {
        }

        protected abstract void OnPreSnapshot(RenderJob<T> job);

        protected virtual void OnPostSnapshot(RenderJob<T> job, Texture2D texture)
        {
        }
    }
}
