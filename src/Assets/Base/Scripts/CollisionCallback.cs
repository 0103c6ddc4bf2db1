/*
 * Re-raises this object's collision enter and stay messages as C# events, so other code can react
 * without its own component; with no subscriber the call is skipped.
 */
using System;
using UnityEngine;

namespace Assets.Base.Scripts
{
    public class CollisionCallback : MonoBehaviour
    {
        public event Action<Collision> OnEnter;
        public event Action<Collision> OnStay;

        private void OnCollisionEnter(Collision collision)
        {
            OnEnter?.Invoke(collision);
        }

        private void OnCollisionStay(Collision collision)
        {
            OnStay?.Invoke(collision);
        }
    }
}
