using System;

namespace Assets.Scripts.Builder.Attributes
{
    public interface IBlockAttribute
    {
        string Name { get; }
        object Value { get; set; }
        event Action<object> OnObjectValueChanged;
        event Action<string> OnError;
    }
}
