/*
 * Calls the subclass's Repeat by name every delay seconds, the first time after initialDelay.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.enemy
{
    public abstract class RepeatingBehavior : MonoBehaviour
    {
        public float delay;
        public float initialDelay = 0;

        protected abstract void Repeat();

        protected void Start ()
		{
		    // Math.Max turns a zero or negative initialDelay into a tiny positive delay.
		    this.InvokeRepeating("Repeat", Math.Max(initialDelay, 0.0001f), delay);
		}
    }
}
