/*
 * Exposes a sibling ProceduralCircularBlock's size, slope, angle, segments and uv as named block
 * attributes. Each setter stores the value on the block and calls Build at once, so each change
 * gives a freshly built mesh. Unlike the other procedural fragments, it does not listen for
 * TransformFragment scale changes.
 */
using Assets.Core;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Entities.Procedural;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment {
    public class ProceduralCircularBlockFragment : BlockFragment {
        /// <summary>
        /// Each attribute holds no value of its own. It reads and writes the matching field of the
        /// block captured in Awake.
        /// </summary>
        BlockAttribute<Vector3> size;
        BlockAttribute<Vector2> slope;
        BlockAttribute<float> angle;
        BlockAttribute<int> segments;
        BlockAttribute<Vector2> uv;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new System.Collections.Generic.List<IBlockAttribute>();
                att.Add(size);
                att.Add(slope);
                att.Add(angle);
                att.Add(segments);
                att.Add(uv);
                return att;
            }
        }

        void Awake() {
            var block = GetComponent<ProceduralCircularBlock>();

            size = new BlockAttribute<Vector3>(() => block.size, value => {
                block.size = value;
                block.Build();
            }, "size");
            slope = new BlockAttribute<Vector2>(() => block.slope, value => {
                block.slope = value;
                block.Build();
            }, "slope");
            angle = new BlockAttribute<float>(() => block.angle, value => {
                block.angle = value;
                block.Build();
            }, "angle");
            // Segments is passed to the block unchanged, with no range check here.
            segments = new BlockAttribute<int>(() => block.segments, value => {
                block.segments = value;
                block.Build();
            }, "segments");
            uv = new BlockAttribute<Vector2>(() => block.uv, value => {
                block.uv = value;
                block.Build();
            }, "uv");

            // Sync order follows creation order: size, slope, angle, segments, uv.
            sync(size);
            sync(slope);
            sync(angle);
            sync(segments);
            sync(uv);
        }
    }
}
