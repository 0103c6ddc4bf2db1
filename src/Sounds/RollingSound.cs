/*
 * Plays a looping roll sound on an AudioSource it adds itself, audible only while the ball is
 * grounded and alive.
 */
using System;
using Assets.Core.Extensions;
using Assets.Base.Scripts;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.Sounds
{
  [RequireComponent(typeof(Rigidbody), typeof(Ball))]
  internal class RollingSound : MonoBehaviour
  {
    public float Volume;
    public AudioClip audioClip;
    private Rigidbody rb;
    private Ball ball;
    private AudioSource audioSource;
    private GameEntity gameEntity;

    private void Start()
    {
      rb = GetComponent<Rigidbody>();
      ball = GetComponent<Ball>();
      gameEntity = GetComponent<GameEntity>();
      audioSource = gameObject.AddComponent<AudioSource>();
      audioSource.clip = audioClip;
      audioSource.outputAudioMixerGroup = Singleton<SoundManager>.Instance.EffectsGroup;
      audioSource.loop = true;
      audioSource.volume = 0;
      // The source plays from the start at volume 0; Update only turns the volume up and down.
      audioSource.Play();
    }

    private void Update()
    {
      // Speed from velocity.FromXZ() over MaxSpeed, capped at 1, times Volume. With MaxSpeed 8,
      // speed 4 and Volume 0.6, this gives 0.3.
      var vol = Math.Min(1, rb.velocity.FromXZ().magnitude / gameEntity.MaxSpeed) * Volume;
      audioSource.volume = ball.Grounded && gameEntity.Alive ? vol : 0;
    }
  }
}
