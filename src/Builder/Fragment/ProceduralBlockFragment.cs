/*
 * Exposes a sibling ProceduralBlock's height, slope and uv as named block attributes. Each setter
 * writes the field and then calls Build, so every change rebuilds the mesh right away. The mesh is
 * also rebuilt when the TransformFragment's Scale changes. Awake expects both components on the
 * same object, and reading Scale from a missing TransformFragment fails.
 */
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Entities.Procedural;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment {
    public class ProceduralBlockFragment : BlockFragment {
        BlockAttribute<float> height;
        BlockAttribute<Vector2> uv;
        BlockAttribute<float> slope;

        public override System.Collections.Generic.IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new System.Collections.Generic.List<IBlockAttribute>();
                // Attributes are listed in the order height, slope, uv, which differs from the
                // order they are created and synced in Awake.
                att.Add(height);
                att.Add(slope);
                att.Add(uv);
                return att;
            }
        }

        void Awake() {
            var block = GetComponent<ProceduralBlock>();

            uv = new BlockAttribute<Vector2>(() => block.uv, value => {
                block.uv = value;
                // A full rebuild on every set, so setting all three values means three builds.
                block.Build();
            }, "uv");
            slope = new BlockAttribute<float>(() => block.slope, value => {
                block.slope = value;
                block.Build();
            }, "slope");
            height = new BlockAttribute<float>(() => block.height, value => {
                block.height = value;
                block.Build();
            }, "height");

            sync(uv);
            sync(slope);
            sync(height);

            GetComponent<TransformFragment>().Scale.OnValueChanged += (scale) => {
                block.Build();
            };
        }
    }
}
