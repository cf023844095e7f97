// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, UnityEvent<T0> and the UnityAction delegate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null) _listeners.Add(d); }

        protected void Remove(Delegate d)
        {
            int i = _listeners.FindLastIndex(x => x.Equals(d));
            if (i >= 0) _listeners.RemoveAt(i);
        }

        protected Delegate[] Snapshot() { return _listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// UnityEvent&lt;T0&gt; below has no AddListener, RemoveListener or Invoke, unlike Unity's.
        /// </summary>
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase { }
}
