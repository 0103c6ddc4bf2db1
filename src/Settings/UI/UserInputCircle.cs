/*
 * Draws an input circle under a Ball each frame, with an inner bar whose length and angle follow
 * the ball's direction.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Player;
using Assets.Shared.Scripts;
using UnityEngine;

namespace Assets.Scripts.Settings.UI
{
    public class UserInputCircle : MonoBehaviour
    {
        [SerializeField]
        RectTransform indicator;

        [SerializeField]
        Ball ball;

        public Ball Ball
        {
            get
            {
                return ball;
            }

            set
            {
                ball = value;
            }
        }

        void Update()
        {
            if (ball != null)
            {
                // The circle sits below the ball's centre by the radius minus 0.05, so it rests
                // slightly above the ball's bottom edge.
                transform.position = ball.transform.position + Vector3.down * (ball.Radius - 0.05f);

                // Bar length is half the circle's width times the direction magnitude: a circle
                // 200 wide with magnitude 0.5 gives 200 / 2 * 0.5 = 50.
                indicator.SetWidth(GetComponent<RectTransform>().GetWidth() / 2 * ball.Direction.magnitude);

                indicator.SetLocalRotationZ(Ball.Direction.AngleSigned(Vector3.right, Vector3.up));
            }
        }
    }
}
