/*
 * Exposes one component value as a named attribute that is read and written through the delegates
 * given at construction. Setting Value runs the setter, then raises the typed and the untyped
 * change events. Any exception thrown there is caught, and only its message goes to OnError.
 */
using System;

namespace Assets.Scripts.Builder.Attributes
{
    public class BlockAttribute<T> : IBlockAttribute
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;

        public BlockAttribute(Func<T> getter, Action<T> setter, string name)
        {
            this.getter = getter;
            this.setter = setter;
            Name = name;
        }

        public event Action<T> OnValueChanged = obj => { };
        public event Action<object> OnObjectValueChanged = obj => { };
        public event Action<string> OnError = s => { };

        public string Name { get; }

        public T Value
        {
            get => getter();
            set
            {
                try
                {
                    setter(value);
                    OnValueChanged(value);
                    OnObjectValueChanged(value);
                }
                catch (Exception e)
                {
                    OnError(e.Message);
                }
            }
        }

        object IBlockAttribute.Value
        {
            get => Value;
            // The cast runs outside the setter's try block, so an object of the wrong type throws
            // here instead of reaching OnError.
            set => Value = (T) value;
        }
    }
}
