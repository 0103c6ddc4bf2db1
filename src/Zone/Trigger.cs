/*
 * Tracks in occupants the T components whose colliders are inside this trigger, for subclasses to
 * read. Only a component on the collider's own GameObject counts, and each T appears at most once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Zone
{
    public abstract class Trigger<T> : MonoBehaviour where T : Component
    {
        protected readonly HashSet<T> occupants = new HashSet<T>();

        private void OnTriggerEnter(Collider other)
        {
            var occupant = other.GetComponent<T>();
            if (occupant != null)
                occupants.Add(occupant);
        }

        private void OnTriggerExit(Collider other)
        {
            var occupant = other.GetComponent<T>();
            if (occupant != null)
                occupants.Remove(occupant);
        }
    }
}
