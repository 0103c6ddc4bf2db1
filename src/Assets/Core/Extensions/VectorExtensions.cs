/*
 * Small vector helpers: snapping away float noise, moving between the XZ or XY plane and 2D,
 * component-wise arithmetic, signed angles and plane projection. Each returns a new value and none
 * changes its input.
 */
using UnityEngine;

namespace Assets.Core.Extensions
{
    public static class VectorExtensions
    {
        // Rounds each component to offset + k * step when it lies within eps of it (removes float noise).
        public static Vector3 Snap(this Vector3 v, float step, float eps, float offset)
        {
            return new Vector3(Snap(v.x, step, eps, offset), Snap(v.y, step, eps, offset), Snap(v.z, step, eps, offset));
        }

        /// <summary>
        /// Finds the nearest grid value offset + k * step and uses it only if it is within eps.
        /// Example with step 0.5, offset 0, eps 0.001: 1.4999 gives round(2.9998) = 3, so 1.5. 1.3
        /// also rounds to 1.5, but it is 0.2 away, so it stays 1.3.
        /// </summary>
        private static float Snap(float value, float step, float eps, float offset)
        {
            var snapped = Mathf.Round((value - offset) / step) * step + offset;
            return Mathf.Abs(value - snapped) < eps ? snapped : value;
        }

        public static Vector3 SetY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector2 SetX(this Vector2 v, float x)
        {
            return new Vector2(x, v.y);
        }

        public static Vector2 SetY(this Vector2 v, float y)
        {
            return new Vector2(v.x, y);
        }

        public static Vector2 FromXZ(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector2 FromXY(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Places the 2D vector on the ground plane: x stays x, y becomes z, and the height is 0.
        /// </summary>
        public static Vector3 ToXZ(this Vector2 v)
        {
            return new Vector3(v.x, 0, v.y);
        }

        public static float Distance(this Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a, b);
        }

        public static float Distance(this Vector2 a, Vector2 b)
        {
            return Vector2.Distance(a, b);
        }

        public static float Angle(this Vector3 a, Vector3 b)
        {
            return Vector3.Angle(a, b);
        }

        /// <summary>
        /// Atan2 of the triple product against the dot product gives the angle from a to b in
        /// degrees, signed by the direction of turn about axis; the lengths of a and b cancel. With
        /// axis a unit vector normal to both, right to forward about up gives -90.
        /// </summary>
        public static float AngleSigned(this Vector3 a, Vector3 b, Vector3 axis)
        {
            return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
        }

        public static Vector3 Flip(this Vector3 v)
        {
            return -v;
        }

        /// <summary>
        /// Subtracts the signed distance along the normal, using the Plane convention dot(normal,
        /// p) + distance. Example: the plane y = 2 (normal up, distance -2) moves (1, 3, 2) down by
        /// 1 to (1, 2, 2).
        /// </summary>
        public static Vector3 ProjectOnPlane(this Vector3 point, Plane plane)
        {
            return point - plane.normal * (Vector3.Dot(plane.normal, point) + plane.distance);
        }

        public static Vector3 Multiply(this Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 Divide(this Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        public static Vector2 Multiply(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        public static Vector2 Multiply(this Vector2 v, float f)
        {
            return v * f;
        }

        public static Vector2 Divide(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x / b.x, a.y / b.y);
        }

        public static Vector2 Add(this Vector2 v, float f)
        {
            return new Vector2(v.x + f, v.y + f);
        }

        public static Vector2 Subtract(this Vector2 a, Vector2 b)
        {
            return a - b;
        }

        public static Vector2 Subtract(this Vector2 v, float f)
        {
            return new Vector2(v.x - f, v.y - f);
        }

        public static float Sum(this Vector2 v)
        {
            return v.x + v.y;
        }
    }
}
