// Stand-in for Unity.Jobs (Unity engine): JobHandle; a job runs at once when scheduled (UnityEngine.Jobs), so Complete has nothing left to wait for.
namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete() { }
    }
}
