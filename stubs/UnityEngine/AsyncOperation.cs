// Stand-in for UnityEngine (Unity engine): AsyncOperation, an engine job that completes on a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action Work;
        internal int SetFrame;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
