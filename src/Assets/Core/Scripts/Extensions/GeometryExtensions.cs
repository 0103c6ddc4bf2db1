/*
 * Cross product, bounding box of a point set and RectTransform size helpers, each computed
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Core.Scripts.Extensions
{
    public static class GeometryExtensions
    {
        public static Vector3 Cross(this Vector3 a, Vector3 b)
        {
            return Vector3.Cross(a, b);
        }

        public static Bounds ToBounds(this IEnumerable<Vector3> points)
        {
            var list = points.ToList();
            // Seeding with the first point instead of the origin keeps the box tight: points
            // (2,2,2) and (4,4,4) give min (2,2,2), not (0,0,0). With no points the result is a
            // zero box at the origin.
            var bounds = new Bounds(list.Count > 0 ? list[0] : Vector3.zero, Vector3.zero);
            foreach (var point in list)
                bounds.Encapsulate(point);
            return bounds;
        }

        public static Vector2 GetSize(this RectTransform rt)
        {
            return rt.rect.size;
        }
    }
}
