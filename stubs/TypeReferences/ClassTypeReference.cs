// Stand-in for TypeReferences (ClassTypeReference, Rotorz): a serializable reference to a class type.
using System;

namespace TypeReferences
{
    [Serializable]
    internal sealed class ClassTypeReference { }
}
