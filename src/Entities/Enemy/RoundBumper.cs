/*
 * On a physical collision with a GameEntity, this calls ricochet once per contact point, pushing
 * against the flattened contact normal at the body's current speed.
 */
using Assets.Core.Extensions;
using Assets.Base.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
    class RoundBumper : Bumper
    {
        void OnCollisionEnter(Collision collision)
        {
            var entity = collision.rigidbody.GetComponent<GameEntity>();

            if (entity)
            {
                foreach (var contact in collision.contacts)
                {
                    // The y component is dropped before normalizing, so the push stays horizontal.
                    Vector3 normal = contact.normal.SetY(0).normalized;
                    var magnitude = collision.rigidbody.velocity.magnitude;
                    ricochet(collision.rigidbody, -normal, magnitude);
                }
            }
        }
    }
}
