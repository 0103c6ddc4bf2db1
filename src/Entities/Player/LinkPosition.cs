/*
 * Copies the target's world position each LateUpdate, after Update movement, and does nothing
 * while no target is set.
 */
using UnityEngine;

namespace Assets.Scripts.Entities.Player
{
    public class LinkPosition : MonoBehaviour
    {
        public Transform stickTo;

        private void LateUpdate()
        {
            if (stickTo)
            {
                transform.position = stickTo.position;
            }
        }
    }
}
