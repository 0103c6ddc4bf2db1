/*
 * Detects a ball that is being pushed but barely moves while nothing lies just ahead of it, and
 * shows a floating indicator above it. Awake creates the sample buffer and the indicator instance.
 * Start points the indicator at the camera of the ball's team, and Update keeps it above the ball.
 * Each LateUpdate writes one sample of movement, input strength and contact into a ring buffer,
 * then averages the whole buffer to choose between Show and Hide.
 */
using Assets.Base.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Camera;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Player;
using Assets.Scripts.UI;

namespace Assets.Scripts.Entities.Ball
{
    public class CheckIfBallIsStruggling : MonoBehaviour
    {
        [SerializeField] private Assets.Scripts.Player.Ball ball;
        
        /// <summary>
        /// Frames averaged; also the divisor of every mean, so unfilled slots pull both means
        /// toward zero.
        /// </summary>
        [SerializeField] private int bufferLength = 100;

        [SerializeField] private float ballVerticalOffset;
        [SerializeField] private StrugglingAnimation strugglingAnimation;
        private StrugglingAnimation anim;

        private struct Data
        {
            public Data(float distance, float inputForce, bool touching)
            {
                Distance = distance;
                InputForce = inputForce;
                Touching = touching;
            }

            public float Distance { get; }
            public float InputForce { get; }
            public bool Touching { get; }
        }

        private Data[] buffer;
        private int frame;

        private Vector3 lastPosition;

        private void Awake()
        {
            buffer = new Data[bufferLength];
            anim = Instantiate(strugglingAnimation);
        }

        private void Start()
        {
            anim.gameObject.AddComponent<FaceCamera>().Camera = CameraManager.Instance[ball.GetComponent<GameEntity>().Team];
        }
        
        private void Update()
        {
            anim.transform.position = ball.transform.position + Vector3.up * ballVerticalOffset;
        }

        private void LateUpdate()
        {
            var dir = ball.Direction.normalized;
            var radius = ball.GetComponent<SphereCollider>().radius;
            var multFactor = ball.transform.localScale.x;
            // Reaches just past the scaled collider surface along the push direction, so only
            // something directly ahead counts as touching.
            var wallVector = dir * (radius * multFactor + 1e-05f);
            // Excluding the ball's own layer keeps the line from hitting the ball itself.
            var touching = Physics.Linecast(ball.transform.position, ball.transform.position + wallVector, ~(1 << ball.gameObject.layer));


            // Taking frame modulo the length overwrites the oldest sample once the buffer is full.
            buffer[frame++ % bufferLength] = new Data(ball.transform.position.Distance(lastPosition),
                ball.Direction.magnitude, touching);


            lastPosition = ball.transform.position;

            var tc = false;
            var meanDistance = 0f;
            var meanInputForce = 0f;
            foreach (var i in buffer)
            {
                // Samples with no input are skipped, since dividing by zero force would poison the
                // mean.
                if (i.InputForce != 0)
                {
                    // Distance per unit of input, so a weak push that moves little is not mistaken
                    // for struggling.
                    meanDistance += i.Distance / i.InputForce / bufferLength;
                    meanInputForce += i.InputForce / bufferLength;
                }

                tc |= i.Touching;
            }

            // Example with the default length 100: if every sample has force 1 and moves 0.02, the
            // means are 0.02 and 1, so it shows. With only 50 samples filled, the mean force is
            // 0.5, so it stays hidden. Any contact within the buffer also hides it.
            if (meanDistance < 0.03f && meanInputForce > 0.85f && !tc)
            {
                anim.Show(animate: true);
            }
            else
            {
                anim.Hide(animate: true);
            }
        }
    }
}
