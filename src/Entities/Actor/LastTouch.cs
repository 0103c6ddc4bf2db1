/*
 * Remembers the most recent GameEntity this object collided with. Collisions with objects that
 * lack one leave the last contact unchanged, and other code may overwrite it.
 */
using Assets.Base.Scripts;
using UnityEngine;

namespace Assets.Scripts.Entities.Actor
{
    public class LastTouch : MonoBehaviour
    {
        public GameEntity LastContact { get; set; }

        private void OnCollisionEnter(Collision collision)
        {
            var entity = collision.transform.GetComponent<GameEntity>();
            if (entity)
            {
                LastContact = entity;
            }
        }
    }
}
