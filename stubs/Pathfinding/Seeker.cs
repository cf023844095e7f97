// Stand-in for A* Pathfinding Project (path search): Seeker answers each request with the straight path from start to end, through its pathCallback, on a later frame.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    /// <summary>Called for every path this seeker completes.</summary>
    public OnPathDelegate pathCallback;

    private Path _currentPath;

    public Path StartPath(Vector3 start, Vector3 end)
    {
        // A new request replaces the one still being computed, as in the real seeker.
        CancelCurrentPathRequest();

        ABPath path = ABPath.Construct(start, end);
        _currentPath = path;
        PathProcessor.Enqueue(this, path);
        return path;
    }

    public void CancelCurrentPathRequest()
    {
        if (_currentPath == null)
            return;

        _currentPath.error = true;
        PathProcessor.Cancel(_currentPath);
        _currentPath = null;
    }

    internal void Complete(ABPath path)
    {
        if (_currentPath == path)
            _currentPath = null;

        path.vectorPath.Clear();
        path.vectorPath.Add(path.startPoint);
        path.vectorPath.Add(path.endPoint);

        if (pathCallback != null)
            pathCallback(path);
    }
}
