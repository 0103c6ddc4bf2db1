using System;

namespace Assets.Core.Scripts.Ui.Binding
{
    // A UI element that shows a value and reports the user's changes.
    public interface UiBinding<T>
    {
        T Value { get; set; }

        event Action<T> OnValueChanged;
    }
}
