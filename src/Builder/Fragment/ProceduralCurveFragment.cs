/*
 * Exposes a sibling ProceduralCurve's radius, angle, segments and uv scale as named block
 * attributes. Every setter writes the curve field and rebuilds it at once. The curve is also
 * rebuilt whenever the TransformFragment's Scale changes. Both components must be on the same
 * object, because the Scale subscription fails without a TransformFragment.
 */
using Assets.Core;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Entities.Procedural;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment {
    public class ProceduralCurveFragment : BlockFragment {
        BlockAttribute<float> radius;
        BlockAttribute<float> angle;
        BlockAttribute<int> segments;
        BlockAttribute<Vector2> uv;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new System.Collections.Generic.List<IBlockAttribute>();
                att.Add(radius);
                att.Add(angle);
                att.Add(segments);
                att.Add(uv);
                return att;
            }
        }

        void Awake() {
            var curve = GetComponent<ProceduralCurve>();

            radius = new BlockAttribute<float>(() => curve.radius, value => {
                curve.radius = value;
                curve.Build();
            }, "radius");
            angle = new BlockAttribute<float>(() => curve.angle, value => {
                curve.angle = value;
                curve.Build();
            }, "angle");
            segments = new BlockAttribute<int>(() => curve.segments, value => {
                curve.segments = value;
                curve.Build();
            }, "segments");
            // Saved under the name "uv", but bound to the curve's uvScale field.
            uv = new BlockAttribute<Vector2>(() => curve.uvScale, value => {
                curve.uvScale = value;
                curve.Build();
            }, "uv");

            sync(radius);
            sync(angle);
            sync(segments);
            sync(uv);

            // Only rebuilds; the new scale value itself is ignored.
            GetComponent<TransformFragment>().Scale.OnValueChanged += (scale) => curve.Build();
        }
    }
}
