// Stand-in for UnityEngine.EventSystems (Unity engine): EventSystem and its input module (no pointer input: nothing is ever under the pointer).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        // The last enabled one.
        public static EventSystem current { get { return _systems.Count > 0 ? _systems[_systems.Count - 1] : null; } }

        protected override void OnEnable() { base.OnEnable(); _systems.Add(this); }
        protected override void OnDisable() { _systems.Remove(this); base.OnDisable(); }

        public bool IsPointerOverGameObject() { return false; }
    }

    public class StandaloneInputModule : UIBehaviour { }
}
