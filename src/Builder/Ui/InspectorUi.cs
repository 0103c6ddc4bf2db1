/*
 * An inspector panel bound to the builder's selected prefab; each new Value rebuilds its children
 * from the selection's IBlockFragment components. For each attribute it adds a Bezier editor, a
 * target button for GameObject or Collider values, or a text field. Text edits are parsed back
 * into the attribute and all fields refreshed, and section buttons at the top call the builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Util;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Builder.Ui
{
    public class InspectorUi : MonoBehaviour, UiBinding<GameObject>
    {
        /// <summary>
        /// Only text-field attributes are kept here, so Refresh rewrites just those fields; editors
        /// and target buttons update on Build.
        /// </summary>
        private readonly Dictionary<IBlockAttribute, InputField> rows = new Dictionary<IBlockAttribute, InputField>();
        private BuilderManager builder;
        private GameObject selected;

        [SerializeField] private BezierEditor bezierEditorPrefab;
        [SerializeField] private SelectDialog selectDialogPrefab;

        public event Action<GameObject> OnValueChanged = o => { };

        public GameObject Value
        {
            get => selected;
            set
            {
                selected = value;
                Build();
            }
        }

        private void Start()
        {
            builder = BuilderManager.Instance;
            builder.SelectedPrefab.BindProperty(this);
        }

        private void OnDestroy()
        {
            // builder is set only in Start, so it is null if the panel is destroyed before Start
            // ran.
            builder?.SelectedPrefab.RemoveBinding(this);
        }

        public void refreshTransform()
        {
            Refresh();
        }

        public void refreshVolume()
        {
            Refresh();
        }

        private void Build()
        {
            // Children are detached at once, so the new rows do not sit beside old ones still
            // waiting for Destroy.
            transform.DestroyChildren();
            rows.Clear();
            if (selected == null)
                return;

            var block = selected.GetComponent<Block>();
            if (block && block.Group)
            {
                UiElements.AddButton(transform, "Open Section", () => builder.LoadSection(block.ID));
                UiElements.AddButton(transform, "Unpack Section", () => builder.DeconstructSection(block));
            }
            else
            {
                UiElements.AddButton(transform, "Make Section", builder.CreateSection);
            }

            foreach (var fragment in selected.GetComponents<IBlockFragment>())
            {
                UiElements.AddLabel(transform, fragment.GetType().Name);
                foreach (var attribute in fragment.Attributes.Where(a => a != null))
                {
                    // Curve edits write the changed curve straight into the attribute.
                    if (attribute.Value is BezierCurve curve)
                    {
                        var editor = transform.InstantiateChild(bezierEditorPrefab);
                        editor.name = attribute.Name;
                        editor.Curve = curve;
                        editor.OnCurveChanged += changed => attribute.Value = changed;
                        continue;
                    }
                    if (attribute is BlockAttribute<GameObject> || attribute is BlockAttribute<Collider>)
                    {
                        AddTarget(attribute);
                        continue;
                    }
                    // The field starts empty; the Refresh at the end of Build fills it.
                    rows[attribute] = UiElements.AddField(transform, attribute.Name, "", text => {
                        try
                        {
                            // The current value is passed along with the text. Finally refreshes
                            // the fields even when parsing throws, so they show the stored values.
                            attribute.Value = UiElements.Parse(text, attribute.Value);
                        }
                        finally
                        {
                            Refresh();
                        }
                    });
                }
            }
            Refresh();
        }

        // A button showing the block the attribute names; it lists the other blocks of the level to point it at.
        private void AddTarget(IBlockAttribute attribute)
        {
            // A Collider value is shown by the name of its GameObject.
            var target = attribute.Value is Collider collider ? collider.gameObject : attribute.Value as GameObject;
            var button = UiElements.AddButton(transform, attribute.Name, () => {
                var dialog = Instantiate(selectDialogPrefab);
                dialog.Value = builder.AllPrefabs.Where(block => block != selected);
                dialog.OnSelected += block => {
                    var go = (GameObject) block;
                    // A Collider attribute stores the chosen object's Collider and any other
                    // attribute stores its GameObject; Build then redraws the button text.
                    attribute.Value = attribute is BlockAttribute<Collider> ? go.GetComponent<Collider>() : (object) go;
                    Build();
                };
            });
            button.GetComponentInChildren<Text>().text = attribute.Name + ": " + (target ? target.name : "None");
        }

        private void Refresh()
        {
            foreach (var row in rows)
            {
                var value = row.Key.Value;
                var text = UiElements.Format(value);
                // When Format returns null, the field turns read-only and shows ToString, so such
                // values are visible but not editable.
                row.Value.readOnly = text == null;
                row.Value.text = text ?? value.ToString();
            }
        }
    }
}
