/*
 * Evaluates curve points with relative handles by global parameter, by share of arc length, or by
 * x through bisection. The length-based and x-based lookups are built on the one-argument
 * GetPointAt, which picks a segment and evaluates its cubic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Core.Scripts.Util
{
    // Piecewise cubic Bezier curve through its points; t in [0, 1] runs over the whole curve.
    [Serializable]
    public class BezierCurve
    {
        /// <summary>
        /// Samples per segment for the arc-length table; more samples give a closer length split at
        /// more cost per call.
        /// </summary>
        private const int SamplesPerSegment = 20;

        [SerializeField] private BezierPoint[] points;

        public BezierCurve(BezierPoint[] points)
        {
            this.points = points;
        }

        public BezierPoint[] Points
        {
            get { return points; }
            set { points = value; }
        }

        public int pointCount => points.Length;

        public BezierPoint this[int index]
        {
            get { return points[index]; }
            set { points[index] = value; }
        }

        // Each segment takes an equal share of t.
        public Vector3 GetPointAt(float t)
        {
            if (points.Length < 2)
                return points.Length == 1 ? points[0].Position : Vector3.zero;
            var segments = points.Length - 1;
            var s = t * segments;
            // Clamping keeps t = 1 at the end of the last segment. Example with 3 points: t = 0.75
            // gives s = 1.5, i.e. segment 1 at 0.5, and t = 1 gives segment 1 at 1.
            var i = Mathf.Clamp(Mathf.FloorToInt(s), 0, segments - 1);
            return GetPoint(points[i], points[i + 1], s - i);
        }

        // byLength: t is the share of the curve's length (arc-length parametrisation, sampled).
        public Vector3 GetPointAt(float t, bool byLength)
        {
            if (!byLength || points.Length < 2)
                return GetPointAt(t);
            // The cumulative length table is rebuilt on every call.
            var samples = (points.Length - 1) * SamplesPerSegment;
            var lengths = new float[samples + 1];
            var previous = GetPointAt(0f);
            for (var k = 1; k <= samples; k++)
            {
                var point = GetPointAt((float) k / samples);
                lengths[k] = lengths[k - 1] + Vector3.Distance(previous, point);
                previous = point;
            }

            var target = t * lengths[samples];
            var j = 1;
            // Finds the first sample whose cumulative length reaches the target, then interpolates
            // inside that step. A target halfway between lengths[4] and lengths[5] maps to
            // parameter 4.5 / samples.
            while (j < samples && lengths[j] < target)
                j++;
            var span = lengths[j] - lengths[j - 1];
            var fraction = span > 0 ? (target - lengths[j - 1]) / span : 0;
            return GetPointAt((j - 1 + fraction) / samples);
        }

        // The y of the curve at the given x (x must grow along the curve), found by bisection.
        public float Evaluate(float x, int precision = 20)
        {
            float low = 0, high = 1;
            // Each pass halves the interval, so 20 passes narrow it to about a millionth of the
            // parameter range.
            for (var k = 0; k < precision; k++)
            {
                var mid = (low + high) / 2;
                if (GetPointAt(mid).x < x)
                    low = mid;
                else
                    high = mid;
            }
            return GetPointAt((low + high) / 2).y;
        }

        public IEnumerable<Vector3> ApproximatePoints(int resolution)
        {
            return Enumerable.Range(0, resolution + 1).Select(k => GetPointAt((float) k / resolution));
        }

        private static Vector3 GetPoint(BezierPoint a, BezierPoint b, float t)
        {
            var u = 1 - t;
            // Cubic Bernstein form whose inner control points are the handles made absolute, so t
            // = 0 gives a.Position and t = 1 gives b.Position.
            return u * u * u * a.Position
                   + 3 * u * u * t * (a.Position + a.Handle2)
                   + 3 * u * t * t * (b.Position + b.Handle1)
                   + t * t * t * b.Position;
        }
    }
}
