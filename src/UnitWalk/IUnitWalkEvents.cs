namespace Zaltanix.UnitWalk
{
    using UnityEngine;

    /// <summary>
    /// Receives the walk events of a UnitWalkController: a new segment starts in another direction,
    /// or the whole path has been walked.
    /// </summary>
    public interface IUnitWalkEvents
    {
        void OnSegmentCompleted(Vector3 newDirection);

        void OnPathCompleted();
    }
}
