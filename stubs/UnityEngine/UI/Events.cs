// Stand-in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Runtime listeners only; like Unity, they are not copied by Instantiate.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> calls;

        private List<Delegate> Calls => calls ??= new List<Delegate>();
        protected void Add(Delegate call) { if (call != null) Calls.Add(call); }
        protected Delegate[] Listeners() => Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction c in Listeners()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Listeners()) c(arg0); }
    }
}
