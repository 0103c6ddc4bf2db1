/*
 * Keeps a model value and its UI controls in step. Writing Value runs the setter; Refresh then
 * pushes the getter's result to every bound UiBinding and refreshes each dependent. UI edits come
 * back through handlers that write Value, and a pushing flag stops the binding's own pushes from
 * writing back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Core.Scripts.Ui.Binding
{
    public abstract class PropertyBinding
    {
        private readonly List<PropertyBinding> dependents = new List<PropertyBinding>();

        public bool Enabled { get; set; }

        // Refresh this binding whenever the other one changes.
        public void DependsOn(PropertyBinding other)
        {
            other.dependents.Add(this);
        }

        protected void Refresh()
        {
            PushToUi();
            // ToList copies the list, so a dependent that registers more dependents while
            // refreshing does not break the loop.
            foreach (var dependent in dependents.ToList())
                dependent.Refresh();
        }

        protected abstract void PushToUi();
    }

    // A model value (getter/setter) kept in sync with the UI elements bound to it.
    public class PropertyBinding<T> : PropertyBinding
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Dictionary<UiBinding<T>, Action<T>> bindings = new Dictionary<UiBinding<T>, Action<T>>();
        private bool pushing;

        public PropertyBinding(Func<T> get, Action<T> set = null, bool isEnabled = true)
        {
            getter = get;
            setter = set;
            Enabled = isEnabled;
        }

        public T Value
        {
            get { return getter(); }
            set
            {
                // With no setter the write is dropped, but Refresh still pushes the getter's value
                // back, so the UI shows the model's value again.
                setter?.Invoke(value);
                Refresh();
            }
        }

        public void BindProperty(UiBinding<T> ui)
        {
            // Removing first lets a UI be bound again without a second handler; the UI then shows
            // the current value at once.
            RemoveBinding(ui);
            Action<T> handler = value =>
            {
                if (!pushing)
                    Value = value;
            };
            bindings[ui] = handler;
            ui.OnValueChanged += handler;
            Push(ui, getter());
        }

        public void RemoveBinding(UiBinding<T> ui)
        {
            Action<T> handler;
            if (bindings.TryGetValue(ui, out handler))
            {
                ui.OnValueChanged -= handler;
                bindings.Remove(ui);
            }
        }

        protected override void PushToUi()
        {
            var value = getter();
            foreach (var ui in bindings.Keys.ToList())
                Push(ui, value);
        }

        private void Push(UiBinding<T> ui, T value)
        {
            // The flag makes the handlers ignore OnValueChanged raised by this set. It is shared,
            // so no bound UI writes back during any push.
            pushing = true;
            ui.Value = value;
            pushing = false;
        }
    }
}
