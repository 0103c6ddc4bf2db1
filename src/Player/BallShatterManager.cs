/*
 * Turns collision impulses on a ball into one of three outcomes: shattering and killing it,
 * stunning it, or playing a contact sound. Awake creates a broken copy as a sibling under the same
 * parent. Start routes collision enter and stay events into CheckImpact, hides the copy and links
 * entity revival to Reconstruct. ShatterBall swaps the whole ball for the copy at the same pose,
 * and Reconstruct swaps them back.
 */
using System.Linq;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Ball;
using Assets.Scripts.Entities.Player;
using Assets.Scripts.Player;
using Assets.Scripts.Sounds;
using Assets.Scripts.UI;
using Assets.Scripts.utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Player
{
	[RequireComponent(typeof(CollisionCallback), typeof(Ball), typeof(GameEntity))]
	public class BallShatterManager : MonoBehaviour
	{
		public Shatter BorkenBallPrefab;

		public bool Invincible;
		public AudioClip DizzySound;
		public AudioClip ContactSound;
		public float LastImpact;
		public float minImpact = 7;
		public float stunImpact = 10;
		public float maximalImpact = 16;
		public float elasticity = 0.8f;
		public StunAnimation StunAnimationPrefab;

		private Shatter brokenBall;

		private void Awake()
		{
			brokenBall = transform.parent.InstantiateChild(BorkenBallPrefab);
			brokenBall.transform.localScale = transform.localScale;
		}

		private void Start()
		{
			var callback = GetComponent<CollisionCallback>();
			callback.OnEnter += CheckImpact;
			callback.OnStay += CheckImpact;
			gameObject.SetActive(true);
			brokenBall.gameObject.SetActive(false);
			GetComponent<GameEntity>().OnEntityRevived += Reconstruct;
		}


		private Vector3 ComputeImpulse(Collision collision)
		{
			var axis = collision.contacts[0].normal;
			var velocity = collision.relativeVelocity;
			var mass = GetComponent<Rigidbody>().mass;

			// The relative velocity is projected onto the first contact normal and scaled by mass;
			// for example, normal (0,1,0), velocity (3,8,0) and mass 2 give (0,16,0).
			var impulse = axis * Vector3.Dot(axis, velocity) * mass;
			return impulse;
		}

		private void CheckImpact(Collision collision)
		{
			var alive = GetComponent<GameEntity>().Alive;
			var tooWeak = GetComponent<GameEntity>().Effects.Any(e => e.Name == "Dizzy");
			if (!alive)
				return;

			var impulse = ComputeImpulse(collision);

			// Only the vertical component decides shattering and stunning, so the (0,16,0) example
			// reaches the default maximalImpact and shatters unless Invincible is set.
			if (!Invincible && impulse.y >= maximalImpact)
			{
				ShatterBall(impulse);
				GetComponent<GameEntity>().Kill();
			}
			else if (!tooWeak)
			{
				if (impulse.y >= stunImpact)
				{
					var stars = Instantiate(StunAnimationPrefab);
					var follow = stars.gameObject.AddComponent<LinkPosition>();
					follow.stickTo = transform;
					// Pushes the ball back with a fraction of the impact, set by elasticity.
					GetComponent<Rigidbody>().AddForce(impulse * elasticity, ForceMode.Impulse);
					GetComponent<GameEntity>()
						.ApplyEffect(new Effect("Dizzy", type: EffectType.Speed, duration: 0.33f, value: 1));
					Utils.PlayClipAtPoint(DizzySound, transform.position, 1, SoundManager.Instance.EffectsGroup);
				}
				else if (impulse.magnitude >= minImpact)
				{
					// The volume follows where the magnitude falls between minImpact and
					// stunImpact, scaled by 0.75.
					var vol = Utils.RangePercent(impulse.magnitude, minImpact, stunImpact) * 0.75f;
					Utils.PlayClipAtPoint(ContactSound, transform.position, vol, SoundManager.Instance.EffectsGroup);
				}
			}
		}

		private void ShatterBall(Vector3 force)
		{
			gameObject.SetActive(false);
			brokenBall.gameObject.SetActive(true);
			brokenBall.transform.position = transform.position;
			brokenBall.transform.rotation = transform.rotation;
			brokenBall.ShatterBall(force, GetComponent<Rigidbody>());
			// Records the vertical impulse that shattered the ball.
			LastImpact = force.y;
		}

		public void Reconstruct()
		{
			gameObject.SetActive(true);
			brokenBall.gameObject.SetActive(false);
			GetComponent<Rigidbody>().isKinematic = true; // reset rotation
			GetComponent<Rigidbody>().rotation = Quaternion.identity;
			GetComponent<Rigidbody>().isKinematic = false;
		}
	}
}
