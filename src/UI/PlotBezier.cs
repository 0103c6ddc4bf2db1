/*
 * Draws a Bezier curve inside this RectTransform. The curve is sampled into points and scaled so
 * its largest coordinates reach the rect's size. It is then drawn through a UILineRenderer, with
 * circle children marking each control point and both of its handles. Repaint rebuilds everything
 * on enable, on assignment of Curve, and when the rect's width or height changes.
 */
namespace Assets.Scripts.UI
{
    using global::UnityEngine;
    using Assets.Core.Scripts.Util;
    using Assets.Core.Scripts.Extensions;
    using Assets.Core.Extensions;
    using System.Linq;

    public class PlotBezier : MonoBehaviour
    {
        [SerializeField]
        private global::UnityEngine.UI.Extensions.UILineRenderer lineRenderer;

        [SerializeField]
        private int resolution = 30;

        /// <summary>
        /// The last size that was painted, so dimension callbacks that leave the size unchanged
        /// don't redraw.
        /// </summary>
        private double width, height;

        [SerializeField]
        private BezierCurve curve = new BezierCurve(new BezierPoint[0]);

        public BezierCurve Curve { get => this.curve; set { this.curve = value; this.Repaint(); } }

        void OnEnable()
        {
            this.Repaint();
        }

        void OnRectTransformDimensionsChange()
        {
            var rt = this.GetComponent<RectTransform>();
            if (rt.GetWidth() != this.width || rt.GetHeight() != this.height)
            {
                this.width = rt.GetWidth();
                this.height = rt.GetHeight();
                this.Repaint();
            }
        }

        private void Repaint()
        {
            // With fewer than two points the previous drawing is left as it is.
            if (this.curve.pointCount < 2)
                return;

            var points = this.curve.ApproximatePoints(this.resolution)
                .Select(v => new Vector2(v.x, v.y))
                .ToList<Vector2>();
            // Component-wise maximum of all sampled points, floored at 0.0001 so the division
            // below never divides by zero; for example, points (2,4) and (6,1) give (6,4). Handles
            // are not included, so their markers can fall outside the rect.
            var scaleToFit = points.Append(new Vector2(0.0001f, 0.0001f))
                .Aggregate((a, b) => new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)));

            // Destroys every existing child, not only the circles, before new ones are created.
            foreach (Transform child in this.transform.Children(false))
                Destroy(child.gameObject);

            var rt = this.GetComponent<RectTransform>();
            // Divides by scaleToFit to reach 0..1, then subtracts the pivot and multiplies by the
            // size. For example, (3,2) with scale (6,4), pivot (0.5,0.5) and size (200,100) maps
            // to (0,0).
            Vector2 fitTransform(Vector2 v)
            {
                return (new Vector2(v.x, v.y) / scaleToFit - rt.pivot).Multiply(rt.GetSize());
            };

            for (var i = 0; i < this.curve.pointCount; i++)
            {
                this.createCircle(fitTransform(this.curve[i].Position), 10, Color.white);
                // Handles are stored relative to Position, so they are offset before mapping.
                this.createCircle(fitTransform(this.curve[i].Position + this.curve[i].Handle1), 5, Color.red);
                this.createCircle(fitTransform(this.curve[i].Position + this.curve[i].Handle2), 5, Color.red);
            }

            this.lineRenderer.Points = points.Select(fitTransform).ToArray();
        }

        private void createCircle(Vector2 position, int size, Color color)
        {
            var circle = new GameObject("Circle").AddComponent<global::UnityEngine.UI.Extensions.UICircle>();
            circle.color = color;
            circle.Segments = 12;
            var rt = circle.GetComponent<RectTransform>();
            rt.transform.SetParent(this.transform);
            rt.SetSize(new Vector2(size, size));
            rt.anchoredPosition = position;
        }
    }
}
