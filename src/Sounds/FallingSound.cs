/*
 * Plays a looping sound while the ball is airborne. Its loudness follows vertical speed and is
 * faded in by a reusable tween, and landing or revival stops it and rewinds the fade.
 */
using System;
using Assets.Base.Scripts;
using Assets.Scripts.Player;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Sounds
{
	[RequireComponent(typeof(Rigidbody), typeof(Ball))]
	internal class FallingSound : MonoBehaviour
	{
		public AudioSource audioSource;
		public float VolumeTransitionTime = 0.5f;
		public Ease VolumeTransitionEase = Ease.InQuart;
		public float SpeedThreshold;
		private Rigidbody rb;
		private Ball ball;
		private Tweener transition;
		private float _volume;

		public float Volume
		{
			get { return _volume; }
			set
			{
				_volume = value;
				// The set value is scaled by vertical speed over SpeedThreshold, capped at 1. With
				// a threshold of 10, a fall speed of 5 and Volume 0.8, this gives 0.4.
				audioSource.volume = Math.Min(1, Mathf.Abs(rb.velocity.y) / SpeedThreshold) * value;
			}
		}

		private void Start()
		{
			rb = GetComponent<Rigidbody>();
			ball = GetComponent<Ball>();
			ball.GetComponent<GameEntity>().OnEntityRevived += StopSound;
			audioSource.outputAudioMixerGroup = Singleton<SoundManager>.Instance.EffectsGroup;
			audioSource.loop = true;
      audioSource.spatialBlend = 1;

			// AutoKill is off so the same fade can be rewound and replayed on every fall.
			transition = DOTween.To(() => Volume, volume => Volume = volume, 1, VolumeTransitionTime)
				.SetEase(VolumeTransitionEase)
				.SetAutoKill(false);
		}

		private void Update()
		{
			if (ball.Grounded)
			{
				StopSound();
			}
			else
			{
				if (!transition.IsPlaying())
				{
          transition.PlayForward();
				}
				Volume = _volume; // the falling speed keeps changing after the fade-in

				if (!audioSource.isPlaying)
				{
					audioSource.Play();
				}
			}
		}

		private void StopSound()
		{
      // Rewinding without playing lets the next fall fade in from the start.
      transition.Goto(0, false);
			Volume = 0;
			audioSource.Stop();
		}
	}
}
