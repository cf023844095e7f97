// Stand-in for A* Pathfinding Project (path search): Path and ABPath, a computed list of points.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        private readonly List<object> _claims = new List<object>();

        /// <summary>The points of the path, from start to end.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        public bool error { get; internal set; }

        /// <summary>Keeps the path from being recycled while o uses it.</summary>
        public void Claim(object o)
        {
            if (o != null && !_claims.Contains(o))
                _claims.Add(o);
        }

        public void Release(object o)
        {
            _claims.Remove(o);
        }
    }

    /// <summary>A path from a start point to an end point.</summary>
    public class ABPath : Path
    {
        public Vector3 startPoint;
        public Vector3 endPoint;

        public static ABPath Construct(Vector3 start, Vector3 end)
        {
            return new ABPath { startPoint = start, endPoint = end };
        }
    }
}
