/*
 * Typed views over a Switchbox: three UiBindings for the list, the single value and the
 * multi-selection. Getters cast the box's objects to T on read and setters forward to the box.
 * Each box event re-reads its getter and raises OnValueChanged with that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Scripts.Ui.Binding;

namespace Assets.Core.Scripts.Ui.Components.Switchboxes
{
    public class TypedSwitchbox<T>
    {
        public UiBinding<IEnumerable<T>> List { get; }
        public UiBinding<T> Value { get; }
        public UiBinding<IEnumerable<T>> Values { get; }

        public TypedSwitchbox(Switchbox box)
        {
            var list = new SwitchboxBinding<IEnumerable<T>>(() => box.Items.Cast<T>().ToList(), v => box.SetList(v?.Cast<object>()));
            // A current value that is not a T reads as default, while Cast<T> in the other two
            // getters throws if an element is not a T.
            var value = new SwitchboxBinding<T>(() => box.Current is T t ? t : default, v => box.SetValue(v));
            var values = new SwitchboxBinding<IEnumerable<T>>(() => box.Selection.Cast<T>().ToList(), v => box.SetValues(v?.Cast<object>()));
            box.ListChanged += list.Raise;
            box.ValueChanged += value.Raise;
            box.ValuesChanged += values.Raise;
            List = list;
            Value = value;
            Values = values;
        }
    }

    public class SwitchboxBinding<T> : UiBinding<T>
    {
        private readonly Func<T> get;
        private readonly Action<T> set;

        public event Action<T> OnValueChanged;

        public SwitchboxBinding(Func<T> get, Action<T> set)
        {
            this.get = get;
            this.set = set;
        }

        public T Value
        {
            get => get();
            set => set(value);
        }

        internal void Raise()
        {
            OnValueChanged?.Invoke(get());
        }
    }
}
