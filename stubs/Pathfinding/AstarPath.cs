// Stand-in for A* Pathfinding Project (path search): AstarPath, the scene's graph holder (Scan raises OnPostScan), and GraphUpdateObject.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public delegate void OnScanDelegate(AstarPath script);

    /// <summary>Raised after every Scan.</summary>
    public static OnScanDelegate OnPostScan;

    public static AstarPath active;

    private void Awake()
    {
        active = this;
    }

    private void OnDestroy()
    {
        if (active == this)
            active = null;
    }

    /// <summary>There is no graph to build here (paths are straight lines); the scan only tells its listeners.</summary>
    public void Scan()
    {
        if (OnPostScan != null)
            OnPostScan(this);
    }
}

namespace Pathfinding
{
    /// <summary>An area whose graph nodes get updated (tags); held as data, since paths are straight lines.</summary>
    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool modifyTag;
        public int setTag;

        public GraphUpdateObject(Bounds b)
        {
            bounds = b;
        }
    }
}
