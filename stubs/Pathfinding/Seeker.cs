// Stand-in for A* Pathfinding Project (path search): Seeker answers each request with the straight path from start to end, through its callbacks, on a later frame.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    /// <summary>Called for every path this seeker completes.</summary>
    public OnPathDelegate pathCallback;

    private Path _currentPath;

    public Path StartPath(Vector3 start, Vector3 end)
    {
        return StartPath(start, end, null);
    }

    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
    {
        // A new request replaces the one still being computed, as in the real seeker.
        CancelCurrentPathRequest();

        ABPath path = ABPath.Construct(start, end, callback);
        _currentPath = path;
        PathProcessor.Enqueue(this, path);
        return path;
    }

    public void CancelCurrentPathRequest()
    {
        if (_currentPath == null)
            return;

        _currentPath.error = true;
        _currentPath.errorLog = "Canceled by script (Seeker.CancelCurrentPathRequest)";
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

        if (path.callback != null)
            path.callback(path);
        if (pathCallback != null)
            pathCallback(path);
    }
}
