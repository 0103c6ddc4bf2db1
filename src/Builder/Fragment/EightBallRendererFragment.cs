/*
 * Shows three editor radius rings for an eight-ball enemy. The red patrol ring is centred on this
 * block, and the yellow idle and green agro rings are centred on the patrol AI. Awake links each
 * ring's radius to the matching attribute on eightBallFragment. The ring objects are only built
 * when Load calls Setup, and Radius keeps the last radius so Setup can apply it then.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Serialization;
using Assets.Scripts.enemy.AI;
using UnityEngine;

namespace Assets.Scripts.Builder.Fragment {
    public class EightBallRendererFragment : EditorBlockFragment {
        [SerializeField]
        EightBallFragment eightBallFragment;
        [SerializeField]
        PatrolAi patroAi;
        [SerializeField]
        GameObject renderPrefab;

        Radius patrol;
        Radius idle;
        Radius agro;

        void Awake() {
            patrol = new Radius(transform, renderPrefab, Color.red);
            // A patrol change also moves the patrol AI along local x to the patrol distance,
            // keeping its current local y. For example, 5 puts it at x=5.
            eightBallFragment.patrol.OnValueChanged += val => {
                patrol.Rad = val;
                patroAi.transform.localPosition = (Vector3.right * val).SetY(patroAi.transform.localPosition.y);
            };
            // Assigns the current value back to the attribute, after the handler is subscribed, so
            // that the handler can run with the starting value.
            eightBallFragment.patrol.Value = eightBallFragment.patrol.Value;

            // Parented to the patrol AI, so these rings move with it whenever the patrol radius
            // moves the AI.
            idle = new Radius(patroAi.transform, renderPrefab, Color.yellow);
            eightBallFragment.idle.OnValueChanged += val => {
                idle.Rad = val;
            };
            eightBallFragment.idle.Value = eightBallFragment.idle.Value;
            agro = new Radius(patroAi.transform, renderPrefab, Color.green);
            eightBallFragment.agro.OnValueChanged += val => {
                agro.Rad = val;
            };
            eightBallFragment.agro.Value = eightBallFragment.agro.Value;
        }

        public override void Load(MapBlock mapBlock, MapDeserializer mapDeserializer) {
            patrol.Setup();
            idle.Setup();
            agro.Setup();
        }

        /// <summary>
        /// Before Setup runs, Rad only stores the value. After Setup it also scales the ring.
        /// </summary>
        class Radius {
            PatrolAi ball;
            Transform gizmo;
            readonly GameObject renderPrefab;
            readonly Transform parent;
            readonly Color color;
            float rad;

            internal Radius(Transform parent, GameObject renderPrefab, Color color) {
                this.color = color;
                this.parent = parent;
                this.renderPrefab = renderPrefab;
            }

            public float Rad {
                set {
                    rad = value;
                    if (gizmo) {
                        // Scales x and z only. For example, rad 3 gives a scale of (3, 1, 3), with
                        // height left at 1.
                        gizmo.localScale = new Vector3(rad, 1f, rad);
                    }
                }
            }


            /// <summary>
            /// Each call builds a new wire cylinder from renderPrefab in this ring's colour, puts
            /// it under the parent, resets its transform, then applies the stored radius again.
            /// </summary>
            public void Setup() {
                var wmr = new WireMeshRenderer(renderPrefab, 0.01f, color);
                gizmo = wmr.CreateCylinder(0, 1f, 32).transform;
                gizmo.SetParent(parent);
                gizmo.ResetTransform();
                Rad = rad;
            }
        }
    }
}
