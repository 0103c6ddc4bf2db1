/*
 * Passes trigger-enter contacts on this object to OnEnter subscribers, if any.
 */
using System;
using UnityEngine;

namespace Assets.Base.Scripts
{
    public class TriggerCallback : MonoBehaviour
    {
        public event Action<Collider> OnEnter;

        private void OnTriggerEnter(Collider other)
        {
            OnEnter?.Invoke(other);
        }
    }
}
