/*
 * Rolls a sphere from a steering vector that other components write into Direction. When the
 * entity is controllable, FixedUpdate adds acceleration only in the plane perpendicular to gravity
 * and caps that planar speed. It leaves the velocity along gravity untouched, then refreshes
 * Grounded, which halves the push on the next step while airborne. Contacts with other game
 * entities add a further sideways impulse.
 */
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Entities.Actor;
using System;
using UnityEngine;

namespace Assets.Scripts.Player
{
	[RequireComponent(typeof(SphereCollider))]
	public class Ball : MonoBehaviour
	{
		/// <summary>
		/// Scales the forces caused by contacts with other entities.
		/// </summary>
		public float collisionForce;

		private Rigidbody rigibody;
		private SphereCollider sphereCollider;
		private GameEntity entity;
		private Gravity gravity;
		/// <summary>
		/// Steering vector; its length scales the acceleration, and the struggling check reads it
		/// as input force.
		/// </summary>
		public Vector3 Direction;

		public bool Grounded { get; private set; }

		public float Radius
		{
			// Collider radius in world units, using the y scale.
			get { return sphereCollider.radius * transform.localScale.y; }
		}

		private void Awake()
		{
			sphereCollider = GetComponent<SphereCollider>();
			rigibody = GetComponent<Rigidbody>();
		}

		private void Start()
		{
			gravity = GetComponent<Gravity>();
			entity = GetComponent<GameEntity>();
			var callback = GetComponent<CollisionCallback>();
			callback.OnEnter += checkImpact;
		}

		private void checkImpact(Collision collision)
		{
			// Only contacts with game entities push back; static geometry adds no extra impulse.
			if (collision.transform.GetComponent<GameEntity>() == null) return;

			// Impulse along the first contact normal flattened to world horizontal and scaled by
			// how hard the contact was.
			rigibody.AddForce(collision.impulse.magnitude
			                  * collisionForce
			                  * collision.contacts[0].normal.SetY(0).normalized, ForceMode.Impulse);
		}

		private void OnEnable()
		{
			rigibody.maxAngularVelocity = Mathf.Infinity;
		}

		private void FixedUpdate()
		{
			rigibody.mass = rigibody.mass;

			if (entity.Controllable)
			{
				// Example: with Speed 10, an airborne ball gets power 5.
				var power = entity.Speed * (Grounded ? 1 : 0.5f);

				var currentVelocitySurface = Vector3.ProjectOnPlane(rigibody.velocity, gravity.Direction);
				// The cap is the larger of the current planar speed and MaxSpeed. Input cannot
				// raise speed past MaxSpeed, but a ball already faster is not braked by the clamp:
				// at 12 against a max of 8, the cap is 12.
				var surfaceMaxVelocity = Math.Max(currentVelocitySurface.magnitude, entity.MaxSpeed);

				var accel = Direction * power * Time.fixedDeltaTime;
				var newVelocity = Vector3.ProjectOnPlane(rigibody.velocity + accel, gravity.Direction);
				var velocity = Vector3.ClampMagnitude(newVelocity, surfaceMaxVelocity);

				var gravForce = Vector3.ProjectOnPlane(rigibody.velocity, gravity.Direction);

				// The component along gravity is kept so that steering never cancels falling.
				var gravVelocity = rigibody.velocity - gravForce;

				rigibody.velocity = velocity + gravVelocity;
			}

			var length = Radius + 1;
			// The line runs one unit beyond the surface along gravity, so a small gap still counts
			// as grounded.
			Grounded = Physics.Linecast(transform.position, transform.position + gravity.Direction * length);
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, transform.position + GetComponent<Rigidbody>().velocity);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position + Direction);
		}
	}
}
