/*
 * A trigger bumper that hands any entering GameEntity's Rigidbody to the inherited ricochet along
 * this bumper's normal, with magnitude 0 and false.
 */
using Assets.Base.Scripts;
using DG.Tweening;
using Shared.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    class BlockBumper : Bumper
    {
        public Vector3 Normal = Vector3.up;
        /// <summary>
        /// Normal is normalized and then rotated with the object, so turning the bumper in the
        /// scene turns the bounce direction.
        /// </summary>
        private Vector3 normal => transform.rotation * Normal.normalized;
        
        public void OnTriggerEnter(Collider other)
        {
            var entity = other.GetComponent<GameEntity>();

            if (entity)
            {
                var rigid = other.GetComponent<Rigidbody>();
                ricochet(rigid, normal, 0.0f, false);
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + normal);
        }
    }
}
