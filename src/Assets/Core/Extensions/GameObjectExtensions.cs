/*
 * GameObject helpers: cloning, finding or adding a component, removing colliders at once, and
 * computing bounds over every renderer in an object's hierarchy.
 */
using UnityEngine;

namespace Assets.Core.Extensions
{
    public static class GameObjectExtensions
    {
        public static GameObject Instantiate(this GameObject original)
        {
            return Object.Instantiate(original);
        }

        /// <summary>
        /// Reuses the T already on the object when there is one, so repeated calls never add a
        /// second.
        /// </summary>
        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            var existing = component.GetComponent<T>();
            return existing != null ? existing : component.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// DestroyImmediate removes the colliders within this call rather than at the end of the
        /// frame.
        /// </summary>
        public static void RemoveAllColliders(this GameObject gameObject)
        {
            foreach (var collider in gameObject.GetComponents<Collider>())
                Object.DestroyImmediate(collider);
        }

        /// <summary>
        /// Bounds start from the first renderer rather than an empty box, so the object's pivot
        /// isn't pulled in; with no renderer at all, a zero-size box at the object's position is
        /// returned.
        /// </summary>
        public static Bounds GetCompositeBoundingBounds(this GameObject gameObject)
        {
            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
                return new Bounds(gameObject.transform.position, Vector3.zero);
            var bounds = renderers[0].bounds;
            foreach (var renderer in renderers)
                bounds.Encapsulate(renderer.bounds);
            return bounds;
        }

        /// <summary>
        /// Cube around the same center with the largest side; size (2, 5, 3) becomes (5, 5, 5).
        /// </summary>
        public static Bounds CreateBoxFromBounds(this Bounds bounds)
        {
            var size = bounds.size;
            return new Bounds(bounds.center, Vector3.one * Mathf.Max(size.x, Mathf.Max(size.y, size.z)));
        }
    }
}
