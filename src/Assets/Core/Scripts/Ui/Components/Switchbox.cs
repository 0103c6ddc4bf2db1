/*
 * A selector over a list of values that holds either one current value or, with multiSelect, a set
 * of selected values. Changes come from the previous/next buttons, clicks on item views built from
 * the list, or typed bindings from As<T>. Each change refreshes the label and highlights, then
 * raises ListChanged, ValueChanged or ValuesChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Ui.Binding;
using Assets.Core.Scripts.Ui.Components.Switchboxes;
using Assets.Scripts.Sounds;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Scripts.Ui.Components
{
    public class Switchbox : MonoBehaviour
    {
        [SerializeField] private CommonText label;
        [SerializeField] private Button previous;
        [SerializeField] private Button next;
        [SerializeField] private SwitchboxItem itemPrefab;
        [SerializeField] private RectTransform itemContainer;
        [SerializeField] private bool multiSelect;

        protected List<object> list = new List<object>();
        protected List<SwitchboxItem> items = new List<SwitchboxItem>();
        private List<object> selection = new List<object>();
        private object current;
        /// <summary>
        /// Holds one TypedSwitchbox per requested type, cached so each type subscribes to the
        /// events only once.
        /// </summary>
        private Dictionary<Type, object> views = new Dictionary<Type, object>();

        internal event Action ListChanged, ValueChanged, ValuesChanged;

        internal IEnumerable<object> Items => list;
        internal object Current => current;
        internal IEnumerable<object> Selection => selection;

        public UiBinding<object> Value => As<object>().Value;

        public TypedSwitchbox<T> As<T>()
        {
            if (!views.TryGetValue(typeof(T), out var view)) views[typeof(T)] = view = new TypedSwitchbox<T>(this);
            return (TypedSwitchbox<T>)view;
        }

        protected void Awake()
        {
            if (previous) previous.onClick.AddListener(() => step(-1));
            if (next) next.onClick.AddListener(() => step(1));
        }

        internal void SetList(IEnumerable<object> values)
        {
            // A null list becomes empty. Items are rebuilt before refresh so that the new items
            // get their highlight.
            list = values?.ToList() ?? new List<object>();
            BuildItems();
            refresh();
            ListChanged?.Invoke();
        }

        internal void SetValue(object value)
        {
            current = value;
            refresh();
            ValueChanged?.Invoke();
        }

        internal void SetValues(IEnumerable<object> values)
        {
            selection = values?.ToList() ?? new List<object>();
            refresh();
            ValuesChanged?.Invoke();
        }

        internal void Select(SwitchboxItem item)
        {
            SoundManager.Instance.UISwitch();
            if (!multiSelect)
            {
                SetValue(item.Value);
                return;
            }
            // Multi-select toggles the clicked value but always keeps at least one selected, and
            // the new selection follows list order. Example: list A, B, C with C selected;
            // clicking A gives A, C, and clicking the lone C does nothing.
            bool on = selection.Any(s => same(s, item.Value));
            if (on && selection.Count == 1) return;
            SetValues(list.Where(o => same(o, item.Value) ? !on : selection.Any(s => same(s, o))));
        }

        protected virtual void BuildItems()
        {
            if (!itemPrefab) return;
            items.ForEach(item => Destroy(item.gameObject));
            items.Clear();
            list.ForEach(value => Bind(itemContainer.InstantiateChild(itemPrefab), value));
        }

        /// <summary>
        /// Owner routes the item's clicks back to Select.
        /// </summary>
        protected void Bind(SwitchboxItem item, object value)
        {
            item.Owner = this;
            item.Value = value;
            items.Add(item);
        }

        private void step(int direction)
        {
            if (list.Count == 0) return;
            SoundManager.Instance.UISwitch();
            // Adding Count keeps the index non-negative before the modulo wraps it. Example with 3
            // values: next from index 2 gives (2+1+3)%3 = 0, and previous from index 0 gives 2.
            SetValue(list[(list.FindIndex(o => same(o, current)) + direction + list.Count) % list.Count]);
        }

        private void refresh()
        {
            // Multi-select joins the selected values with spaces; a null current leaves the label
            // text null.
            if (label) label.Text = multiSelect ? string.Join(" ", selection).ToUpper() : current?.ToString().ToUpper();
            items.ForEach(item => item.Selected = multiSelect ? selection.Any(s => same(s, item.Value)) : same(item.Value, current));
        }

        private static bool same(object a, object b)
        {
            // Values also match when their ToString texts agree, unless that text is just the type
            // name (the default ToString). So two distinct objects printing "EASY" count as the
            // same, but two plain objects do not.
            return Equals(a, b) || a != null && b != null && a.ToString() == b.ToString() && a.ToString() != a.GetType().ToString();
        }
    }
}
