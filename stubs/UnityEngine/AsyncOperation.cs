// Stand-in for UnityEngine (Unity engine): AsyncOperation, an engine job that completes on a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        internal Action Work;
        internal int SetFrame;
        internal bool IsSceneLoad;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else _completed += value; }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            var c = _completed;
            _completed = null;
            c?.Invoke(this);
        }
    }
}
