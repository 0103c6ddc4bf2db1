using System;
using UnityEngine;

namespace Assets.Base.Scripts
{
    // Forwards this object's trigger enter message as an event.
    public class TriggerCallback : MonoBehaviour
    {
        public event Action<Collider> OnEnter;

        private void OnTriggerEnter(Collider other)
        {
            OnEnter?.Invoke(other);
        }
    }
}
