/*
 * Edits a Bezier curve through one UI row per point; assigning Curve rebuilds every row, pushes
 * the curve to the plot and raises OnCurveChanged.
 */
using System;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Util;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class BezierEditor : MonoBehaviour
	{
		[SerializeField]
		private PlotBezier plotBezier;
		[SerializeField]
		private BezierCurve curve;
		[SerializeField]
		private BezierPointUi bezierPointUiPrefab;
		[SerializeField]
		private Transform bezierPointUiContainer;
		public event Action<BezierCurve> OnCurveChanged = changed => { };
		public BezierCurve Curve
		{
			get
			{
				return curve;
			}
			set
			{
				curve = value;
				bezierPointUiContainer.RemoveAllChildren();

				var points = curve.Points;
				for (var index = 0; index < points.Length; index++)
				{
					var bezierPoint = points[index];
					var curveUiControls =
						bezierPointUiContainer.InstantiateChild(bezierPointUiPrefab);
					// Each row's handlers need their own copy, since the loop variable is shared
					// by the closures of all iterations.
					var indexCopy = index;
					curveUiControls.OnAdd += () =>
					{
					    
					    var newPoint = curveUiControls.Value;
                        var newPointsList = curve.Points.ToList();
					    // The row's current value goes right after it: adding from row 1 of three
					    // points puts the new point at index 2, and reassigning Curve rebuilds the
					    // rows so their indices match.
					    newPointsList.Insert(indexCopy + 1, newPoint);
                        curve.Points = newPointsList.ToArray();
					    Curve = curve;
					};
					curveUiControls.OnDelete += () =>
					{
						// A curve keeps at least two points; deletes below that are ignored.
						if (curve.pointCount > 2)
						{
							var newPointsList = curve.Points.ToList();
							newPointsList.RemoveAt(indexCopy);
							curve.Points = newPointsList.ToArray();
							Curve = curve;
						}
					};
					curveUiControls.OnValueChanged += point =>
					{
						// Edits change the point in place without rebuilding any rows.
						curve[indexCopy] = point;
						plotBezier.Curve = curve;
						OnCurveChanged(curve);
					};
					curveUiControls.Value = bezierPoint;
				}

				plotBezier.Curve = curve;
				OnCurveChanged(curve);
			}
		}
	}
}
