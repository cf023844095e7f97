// Stand-in for Behavior Designer (behaviour trees): shared variables (SharedVector3) that hold a value for the tree's tasks.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }
}
