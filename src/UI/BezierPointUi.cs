/*
 * Edits one Bezier point through generated text fields for position, both handles and handle type,
 * plus Add and Delete buttons. Each committed edit updates the held point and raises
 * OnValueChanged with a copy. Add and Delete only raise their events for the owner to act on.
 */
using System;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Util;
using Assets.Scripts.Builder.Ui;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class BezierPointUi : MonoBehaviour
    {
        private BezierPoint point = new BezierPoint();

        public event Action OnAdd = () => { };
        public event Action OnDelete = () => { };
        public event Action<BezierPoint> OnValueChanged = p => { };

        public BezierPoint Value
        {
            // Returns a freshly built point, so callers get a separate object from the one being
            // edited.
            get => new BezierPoint {
                Position = point.Position,
                Handle1 = point.Handle1,
                Handle2 = point.Handle2,
                HandleType = point.HandleType
            };
            set
            {
                point = value;
                // Each assignment rebuilds every field from the new point.
                transform.DestroyChildren();
                // Named after the curve and the point's place in it (the last one added to the list), e.g. "curveXZ 1 Position".
                name = gameObject.GetComponentInParent<BezierEditor>().name + " " + transform.parent.childCount;
                AddField("Position", point.Position, v => point.Position = v);
                AddField("Handle 1", point.Handle1, v => point.Handle1 = v);
                AddField("Handle 2", point.Handle2, v => point.Handle2 = v);
                UiElements.AddField(transform, name + " Handle Type", point.HandleType.ToString(), text => {
                    // Text that is not a HandleTypeEnum name throws here and is logged by
                    // UiElements.AddField, leaving the point unchanged.
                    point.HandleType = (BezierPoint.HandleTypeEnum) UiElements.Parse(text, point.HandleType);
                    OnValueChanged(Value);
                });
                UiElements.AddButton(transform, name + " Add", () => OnAdd());
                UiElements.AddButton(transform, name + " Delete", () => OnDelete());
            }
        }

        private void AddField(string name, Vector3 current, Action<Vector3> set)
        {
            // Vector text such as "1, 2, 3" is parsed against the current value. Fewer than three
            // numbers throws, and the point is left unchanged.
            UiElements.AddField(transform, this.name + " " + name, UiElements.Format(current), text => {
                set((Vector3) UiElements.Parse(text, current));
                OnValueChanged(Value);
            });
        }
    }
}
