/*
 * Extension helpers for Unity transforms. They walk and clear the child hierarchy, copy or reset
 * placement, overwrite single components of world position, local scale or local rotation, and
 * read or set UI rect sizes. Each helper acts on the given transform at once, and none keeps state
 * between calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Core.Extensions
{
    public static class TransformExtensions
    {
        public static T InstantiateChild<T>(this Transform parent, T prefab) where T : Object
        {
            return Object.Instantiate(prefab, parent);
        }

        /// <summary>
        /// Yields the direct children in sibling order. With recursive set, each child is followed
        /// by all of its descendants before the next sibling (depth-first, pre-order), e.g. A, A1,
        /// A1a, B.
        /// </summary>
        public static IEnumerable<Transform> Children(this Transform transform, bool recursive = false)
        {
            foreach (Transform child in transform)
            {
                yield return child;
                if (recursive)
                    foreach (var grandChild in child.Children(true))
                        yield return grandChild;
            }
        }

        // Detaches the children at once (childCount is 0 afterwards) and destroys them.
        public static void DestroyChildren(this Transform transform)
        {
            // The ToList snapshot is needed because SetParent removes the child from the list
            // being walked, so iterating the live children would not visit every child.
            foreach (var child in transform.Children().ToList())
            {
                child.SetParent(null, false);
                Object.Destroy(child.gameObject);
            }
        }

        public static void RemoveAllChildren(this Transform transform)
        {
            transform.DestroyChildren();
        }

        /// <summary>
        /// Copies world position and rotation but local scale, so under parents with different
        /// scales the two objects can differ in size.
        /// </summary>
        public static void Copy(this Transform transform, Transform source)
        {
            transform.position = source.position;
            transform.rotation = source.rotation;
            transform.localScale = source.localScale;
        }

        /// <summary>
        /// Sets local placement to identity: the parent's origin, no rotation and unit scale.
        /// </summary>
        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        public static void ResetTransform(this Transform transform)
        {
            transform.Reset();
        }

        /// <summary>
        /// SetX, SetY and SetZ each replace one component of the world position and keep the other
        /// two.
        /// </summary>
        public static void SetX(this Transform transform, float x)
        {
            var p = transform.position;
            transform.position = new Vector3(x, p.y, p.z);
        }

        public static void SetY(this Transform transform, float y)
        {
            var p = transform.position;
            transform.position = new Vector3(p.x, y, p.z);
        }

        public static void SetZ(this Transform transform, float z)
        {
            var p = transform.position;
            transform.position = new Vector3(p.x, p.y, z);
        }

        public static void AddY(this Transform transform, float y)
        {
            transform.position += new Vector3(0, y, 0);
        }

        public static void SetLocalScaleY(this Transform transform, float y)
        {
            var s = transform.localScale;
            transform.localScale = new Vector3(s.x, y, s.z);
        }

        public static void SetLocalRotationZ(this Transform transform, float degrees)
        {
            var e = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(e.x, e.y, degrees);
        }

        /// <summary>
        /// Reads the rectangle's actual width after anchoring, which can differ from sizeDelta.
        /// </summary>
        public static float GetWidth(this RectTransform rt)
        {
            return rt.rect.width;
        }

        public static float GetHeight(this RectTransform rt)
        {
            return rt.rect.height;
        }

        /// <summary>
        /// Writes sizeDelta.x, which equals the width only when the left and right anchors
        /// coincide; with stretched anchors it is an offset added to the anchored span.
        /// </summary>
        public static void SetWidth(this RectTransform rt, float width)
        {
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
        }

        public static void SetSize(this RectTransform rt, Vector2 size)
        {
            rt.sizeDelta = size;
        }
    }
}
