// Stand-in for A* Pathfinding Project (path search): the queue of requests, answered by a hidden object on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    internal static class PathProcessor
    {
        private static readonly List<KeyValuePair<Seeker, ABPath>> _queue = new List<KeyValuePair<Seeker, ABPath>>();
        private static PathProcessorRunner _runner;

        internal static void Enqueue(Seeker seeker, ABPath path)
        {
            if (_runner == null)
            {
                _queue.Clear();
                var gameObject = new GameObject("[Pathfinding]");
                Object.DontDestroyOnLoad(gameObject);
                _runner = gameObject.AddComponent<PathProcessorRunner>();
            }
            _queue.Add(new KeyValuePair<Seeker, ABPath>(seeker, path));
        }

        internal static void Cancel(Path path)
        {
            _queue.RemoveAll(request => request.Value == path);
        }

        /// <summary>
        /// Unlike the real library, no graph is searched: all queued requests complete together on
        /// the next frame, as straight lines.
        /// </summary>
        internal static void Process()
        {
            var requests = _queue.ToArray();
            _queue.Clear();
            foreach (var request in requests)
            {
                if (request.Key != null)
                    request.Key.Complete(request.Value);
            }
        }
    }

    internal class PathProcessorRunner : MonoBehaviour
    {
        private void Update()
        {
            PathProcessor.Process();
        }
    }
}
