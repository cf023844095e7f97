// Stand-in for UnityEngine (Unity engine): MonoBehaviour, the script base with Unity's lifecycle messages and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineInternal(routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.InvokeForEnumerator(this, methodName, value);
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' not started: no such coroutine method."); return null; }
            return StartCoroutineInternal(routine);
        }

        private Coroutine StartCoroutineInternal(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_gameObject == null || !_gameObject.activeInHierarchy || _destroyed)
            {
                Debug.LogError("Coroutine not started: the game object '" + name + "' is inactive.");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>
        /// Only the Coroutine overload here; Unity's StopCoroutine also takes an IEnumerator or a
        /// method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }
}
