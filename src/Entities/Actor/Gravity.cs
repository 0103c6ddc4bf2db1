/*
 * Holds a configurable gravity direction, down by default, and exposes it normalized; a zero
 * vector stays zero.
 */
using UnityEngine;

namespace Assets.Scripts.Entities.Actor
{
    public class Gravity : MonoBehaviour
    {
        [SerializeField] private Vector3 direction = Vector3.down;

        public Vector3 Direction
        {
            get { return direction.normalized; }
        }
    }
}
