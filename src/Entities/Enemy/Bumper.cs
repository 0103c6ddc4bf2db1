/*
 * Pushes another rigidbody away with an impulse scaled by bumperForce and clamped to a range. It
 * then flashes the bumper's material from white back to black and plays the contact sound through
 * the effects group.
 */
using System;
using System.Linq;
using Shared.Scripts;
using Assets.Scripts.Sounds;
using Assets.Scripts.utils;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    class Bumper : MonoBehaviour
    {
        public float MaxForce;
        public float MinForce;
        public float bumperForce;

        [SerializeField] private AudioClip ContactAudioClip;
        [SerializeField] private MeshRenderer bumper;
        
        protected void ricochet(Rigidbody otherRigidbody, Vector3 direction, float force, bool absolute = true)
        {
            // When absolute is true, Stop is called on the body before the impulse is added.
            if (absolute)
            {
                otherRigidbody.Stop();
            }
            
            // With force 2 and bumperForce 5, the product 10 is kept only if it lies between
            // MinForce and MaxForce; otherwise the nearer bound is used.
            force = Mathf.Clamp(force * bumperForce, MinForce, MaxForce);
            otherRigidbody.AddForce(direction * force, ForceMode.Impulse);
            
            // First throws if no material name contains "bumper".
            var material =
                bumper.materials
                    .First(m => m.name.ToLower().Contains("bumper"));
            material.color = Color.white;
            material.DOColor(Color.black, 0.5f)
                .SetEase(Ease.OutExpo);
            
            Utils.PlayClipAtPoint(ContactAudioClip, 
                transform.position,
                1, 
                Singleton<SoundManager>.Instance.EffectsGroup);
        }
    }
}
