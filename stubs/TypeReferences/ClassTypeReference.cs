// Stand-in for TypeReferences (ClassTypeReference, Rotorz): a serializable reference to a class type.
using System;

namespace TypeReferences
{
    [Serializable]
    internal sealed class ClassTypeReference
    {
        public string ClassRef;

        public Type Type
        {
            get { return string.IsNullOrEmpty(ClassRef) ? null : Type.GetType(ClassRef); }
            set { ClassRef = value == null ? "" : value.AssemblyQualifiedName; }
        }
    }
}
