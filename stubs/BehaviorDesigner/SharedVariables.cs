// Stand-in for Behavior Designer (behaviour trees): shared variables (SharedVector3) that hold a value for the tree's tasks.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable<T>
    {
        public T Value { get; set; }
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }
}
