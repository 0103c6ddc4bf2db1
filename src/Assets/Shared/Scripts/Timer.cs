/*
 * While running, changes Time by flow per second and ticks each frame, and startTimer ticks once
 * at once. With negative flow it stops at zero, firing a last tick and then OnTimeEnd. Other flows
 * run until stop.
 */
using System;
using UnityEngine;

namespace Assets.Shared.Scripts
{
    public class Timer : MonoBehaviour
    {
        public event Action OnTimeEnd = delegate { };
        public event Action<float> OnTimeTick = delegate { };

        public float Time { get; set; }

        private int flow;
        private bool running;

        public void setTimer(float initial, int timeFlow)
        {
            Time = initial;
            flow = timeFlow;
        }

        public void startTimer()
        {
            running = true;
            OnTimeTick(Time);
        }

        public void stop()
        {
            running = false;
        }

        private void Update()
        {
            if (!running) return;

            Time += flow * UnityEngine.Time.deltaTime;
            // Example: Time 0.01, flow -1 and a 0.016 s frame give -0.006, which is clamped to 0.
            if (flow < 0 && Time <= 0)
            {
                Time = 0;
                running = false;
                OnTimeTick(Time);
                OnTimeEnd();
                return;
            }

            OnTimeTick(Time);
        }
    }
}
