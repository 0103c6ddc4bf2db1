/*
 * Sinks the object by its collider's height, then runs the callback.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SlimeAnimation : MonoBehaviour
    {
        public void Animate(Action callback)
        {
            // Random.value lies in [0,1], so the move takes 5 to 10 seconds, starting slowly under
            // InExpo.
            transform.DOMoveY(transform.position.y - GetComponent<Collider>().bounds.size.y, 5 + 5 * UnityEngine.Random.value)
                .SetEase(Ease.InExpo)
                .OnComplete(() => callback());
        }
    }
}
