/*
 * A settable UI value plus the event raised when it changes.
 */
using System;

namespace Assets.Core.Scripts.Ui.Binding
{
    public interface UiBinding<T>
    {
        T Value { get; set; }

        event Action<T> OnValueChanged;
    }
}
