/*
 * Controller exposes the ball's steering vector and reads it as zero while the component is
 * disabled. HumanController fills it each frame from its team's 2D input. That input is laid onto
 * the plane perpendicular to gravity and turned by the yaw of the team's camera.
 */
using UnityEngine;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Entities.Actor;
using Assets.Scripts.Entities.Player;

namespace Assets.Scripts.Player
{
	[RequireComponent(typeof(Ball))]
	public class Controller : MonoBehaviour
	{
		private Ball ball;

		public Vector3 Direction
		{
			get { return enabled ? ball.Direction : Vector3.zero; }
			set { ball.Direction = value; }
		}

		protected virtual void Awake()
		{
			ball = GetComponent<Ball>();
		}
	}

	class HumanController : Controller
	{
		private Gravity gravity;
		private GameEntity entity;
		private CameraManager camManager;

		protected override void Awake()
		{
			base.Awake();
			gravity = GetComponent<Gravity>();
			camManager = CameraManager.Instance;
			entity = GetComponent<GameEntity>();
		}

		public void Update()
		{
			var input = getWorldDir();
			// Only the camera's yaw is used, so camera pitch never tilts the steering.
			var offset = Quaternion.Euler(0, camManager[entity.Team].transform.eulerAngles.y, 0);
			Direction = offset * input;
		}

		private Vector3 getWorldDir()
		{
			// Gravity along x: input x goes to world z and input y to world y, so (1,0) becomes
			// (0,0,1).
			if (gravity.Direction == Vector3.left)
			{
				return new Vector3(0, direction.y, direction.x);
			}

			if (gravity.Direction == Vector3.forward)
			{
				return new Vector3(direction.x, direction.y, 0);
			}

			// Default layout for other gravity directions: input y drives world z on the
			// horizontal plane.
			return new Vector3(direction.x, 0, direction.y);
		}

		private Vector2 direction => InputManager.Direction(entity.Team);
	}
}
