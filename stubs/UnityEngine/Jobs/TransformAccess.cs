// Stand-in for UnityEngine.Jobs (Unity engine): TransformAccessArray, TransformAccess writing straight to the Transform, IJobParallelForTransform run at Schedule.
using System;
using System.Collections.Generic;
using Unity.Jobs;

namespace UnityEngine.Jobs
{
    public struct TransformAccess
    {
        private readonly Transform _t;
        internal TransformAccess(Transform t) { _t = t; }

        public Vector3 position { get { return _t.position; } set { _t.position = value; } }
        public Quaternion rotation { get { return _t.rotation; } set { _t.rotation = value; } }
    }

    public struct TransformAccessArray : IDisposable
    {
        private List<Transform> _list;

        public TransformAccessArray(int capacity, int desiredJobCount = -1) { _list = new List<Transform>(capacity); }

        public int length { get { return _list.Count; } }

        public Transform this[int index] { get { return _list[index]; } set { _list[index] = value; } }

        public void Add(Transform transform) { _list.Add(transform); }
        public void Dispose() { _list = null; }
    }

    public interface IJobParallelForTransform { void Execute(int index, TransformAccess transform); }

    public static class IJobParallelForTransformExtensions
    {
        // Destroyed transforms are skipped, as the engine does.
        public static JobHandle Schedule<T>(this T jobData, TransformAccessArray transforms, JobHandle dependsOn = default(JobHandle)) where T : struct, IJobParallelForTransform
        {
            // Each Execute runs here, in index order, on the calling thread, before Schedule
            // returns; Unity runs the job later on worker threads.
            for (int i = 0; i < transforms.length; i++)
            {
                var t = transforms[i];
                if (t != null) jobData.Execute(i, new TransformAccess(t));
            }
            return default(JobHandle);
        }
    }
}
