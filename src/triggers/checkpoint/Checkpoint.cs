/*
 * Gives the transform position that puts the bottom of another object's bounds on the bottom
 * center of this checkpoint's collider bounds. The last term corrects for a pivot away from the
 * bounds center; for a pivot 1 below the center, the result is 1 lower.
 */
using UnityEngine;

namespace Assets.Scripts.triggers.checkpoint
{
    public class Checkpoint : MonoBehaviour
    {
        public Vector3 PositionAtBottomCenter(Collider other)
        {
            var bounds = GetComponent<Collider>().bounds;
            var bottom = new Vector3(bounds.center.x, bounds.min.y, bounds.center.z);

            return bottom + Vector3.up * other.bounds.extents.y + (other.transform.position - other.bounds.center);
        }
    }
}
