/*
 * Creates named UI children (labels, text fields, buttons) under a parent and converts values to
 * and from comma-separated text. Editors show a value with Format and read edits back with Parse,
 * which uses the current value's type to choose the result type. Numbers use the invariant culture
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Extensions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Builder.Ui
{
    public static class UiElements
    {
        public static Text AddLabel(Transform parent, string text)
        {
            var label = AddChild(parent, text).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static InputField AddField(Transform parent, string name, string text, Action<string> onEndEdit)
        {
            var field = AddChild(parent, name).AddComponent<InputField>();
            field.text = text;
            // Exceptions thrown by the handler, such as parse errors, are logged as warnings
            // prefixed with the field name instead of escaping the UI event.
            field.onEndEdit.AddListener(value => {
                try
                {
                    onEndEdit(value);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(name + ": " + e.Message);
                }
            });
            return field;
        }

        public static Button AddButton(Transform parent, string name, Action onClick)
        {
            var button = AddChild(parent, name).AddComponent<Button>();
            // The label is a child of the button, and its text is the same string used as the
            // button's object name.
            AddLabel(button.transform, name);
            button.onClick.AddListener(() => onClick());
            return button;
        }

        private static GameObject AddChild(Transform parent, string name)
        {
            var child = new GameObject(name);
            // Passing false keeps the child's local position, rotation and scale instead of
            // preserving its world placement under the new parent.
            child.transform.SetParent(parent, false);
            return child;
        }

        public static string Format(object value)
        {
            switch (value)
            {
                case null: return "";
                case string s: return s;
                case float f: return Join(f);
                case int i: return i.ToString(CultureInfo.InvariantCulture);
                case Enum e: return e.ToString();
                case Vector2 v: return Join(v.x, v.y);
                case Vector3 v: return Join(v.x, v.y, v.z);
                case Vector4 v: return Join(v.x, v.y, v.z, v.w);
                case Color[] colors: return string.Join(",", colors.Select(c => c.colorToHex()));
                case IEnumerable<int> ints: return string.Join(",", ints);
                // Unsupported types give null, unlike a null value, which gives an empty string.
                default: return null;
            }
        }

        public static object Parse(string text, object current)
        {
            // Empty pieces are dropped, so "1,,2" or a trailing comma still yields ["1","2"]; too
            // few pieces make F throw an index exception.
            var parts = text.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
            float F(int i) => float.Parse(parts[i], CultureInfo.InvariantCulture);
            switch (current)
            {
                case float _: return F(0);
                // Integers parse the whole trimmed text, so "3,4" throws rather than reading 3.
                case int _: return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case Enum e: return Enum.Parse(e.GetType(), text.Trim());
                case Vector2 _: return new Vector2(F(0), F(1));
                case Vector3 _: return new Vector3(F(0), F(1), F(2));
                case Vector4 _: return new Vector4(F(0), F(1), F(2), F(3));
                case Color[] _: return parts.Select(p => p.hexToColor()).ToArray();
                // Any IEnumerable<int> current value, array or list, comes back as a List<int>.
                case IEnumerable<int> _: return parts.Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToList();
                default: return text;
            }
        }

        private static string Join(params float[] values)
        {
            // Invariant formatting writes 1.5 rather than 1,5, so a decimal separator never
            // collides with the value separator.
            return string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
