/*
 * A bumper driven by a separate TriggerCallback. When a GameEntity enters it, the entity's
 * horizontal heading is reflected off the configured normal and passed to the inherited ricochet
 * with the body's speed.
 */
using Assets.Core.Extensions;
using Assets.Base.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    class CornerBumper : Bumper
    {
        [SerializeField] 
        private Vector3 direction;
        [SerializeField] 
        private TriggerCallback trigger;

        /// <summary>
        /// Only yaw is applied, so tilting the bumper on x or z leaves the normal unchanged.
        /// </summary>
        private Vector3 normal => Quaternion.Euler(0, transform.eulerAngles.y, 0) * direction.normalized;

        private void Awake()
        {
            // The handler is subscribed in Awake, so trigger must already be assigned at that
            // point.
            trigger.OnEnter += other =>
            {
                var entity = other.GetComponent<GameEntity>();

                if (entity)
                {
                    var otherRigidbody = other.GetComponent<Rigidbody>();
                    var velocity = otherRigidbody.velocity.SetY(0);
                    var reflect = Vector3.Reflect(velocity.normalized, normal);
                    // For example, velocity (3,4,0) becomes heading (1,0,0), but the magnitude
                    // passed is the full 5, which includes the vertical part.
                    ricochet(otherRigidbody, reflect, otherRigidbody.velocity.magnitude);
                }
            };
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + normal);
        }
    }
}
