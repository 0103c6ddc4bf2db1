/*
 * Applies the UI padding setting to one RectTransform: it moves the left edge, moves the right
 * edge, or sets a minimum layout width. Start records the starting width and offsets and builds a
 * setter closure for the chosen mode. It then subscribes to canvas scale changes and registers
 * itself as a binding on the settings property. Each new Value, or each scale change, is turned
 * into canvas units by ApplyPadding and passed to that setter. OnDestroy removes both the binding
 * and the subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

using Assets.Scripts.Components.Generic;
using Assets.Shared.Scripts;
using Assets.Scripts.Player;
using Assets.Scripts.Settings;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Scripts.UI;
using Assets.Core.Extensions;
using System;

namespace Assets.Scripts.Settings.UI
{
    public class Padding : MonoBehaviour, UiBinding<float>
    {
        public enum Type { Left, Right, Width }

        [SerializeField]
        Type type;

        [SerializeField]
        bool moveOtherSide;

        public event Action<float> OnValueChanged;

        float value;

        System.Action<float> setter;

        System.Action<float> scaleChanged;

        void Start()
        {
            RectTransform rt = GetComponent<RectTransform>();
            float width = rt.GetWidth();

            switch (type)
            {
                case Type.Left:
                    // The starting offset is captured once, so each call places the edge relative
                    // to it rather than adding to the previous padding.
                    float defaultPadding = rt.offsetMin.x;

                    setter = val => 
                    {
                        rt.offsetMin = new Vector2(defaultPadding + val, rt.offsetMin.y);

                        if (moveOtherSide)
                        {
                            // With moveOtherSide set, the right edge follows the left edge,
                            // keeping the starting width.
                            rt.offsetMax = new Vector2(rt.offsetMin.x + width, rt.offsetMax.y);
                        }
                    };
                    break;
                case Type.Right:
                    defaultPadding = rt.offsetMax.x;

                    setter = val => 
                    {
                        // Subtracting pulls the right edge inward as the padding grows.
                        rt.offsetMax = new Vector2(defaultPadding - val, rt.offsetMax.y);

                        if (moveOtherSide)
                        {
                            rt.offsetMin = new Vector2(rt.offsetMax.x - width, rt.offsetMin.y);
                        }
                    };
                    break;
                case Type.Width:
                    LayoutElement le = rt.GetOrAddComponent<LayoutElement>();

                    setter = val => 
                    {
                        le.minWidth = val;
                    };
                    break;
            }

            // The handler is stored in a field so OnDestroy can unsubscribe the same delegate.
            transform.root.GetComponent<CanvasScaleSettings>().OnValueChanged += scaleChanged = f => ApplyPadding(Value);

            SettingsManager.Instance.GameplaySettingsManager.UiPadding.BindProperty(this);
        }

        public float Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;

                ApplyPadding(value);
            }
        }

        void ApplyPadding(float value)
        {
            float width = transform.root.GetComponent<Canvas>().pixelRect.width;

            {
                // The value is a fraction of half the canvas width in unscaled units, e.g. 1920
                // px, scale 1, value 0.1 gives 96.
                float val = (width / transform.root.localScale.x) / 2 * value;

                setter(val);
            }
        }

        void OnDestroy()
        {
            SettingsManager.Instance.GameplaySettingsManager.UiPadding.RemoveBinding(this);
            transform.root.GetComponent<CanvasScaleSettings>().OnValueChanged -= scaleChanged;
        }
    }
}
