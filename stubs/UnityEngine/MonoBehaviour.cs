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

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineInternal(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.InvokeForEnumerator(this, methodName, value);
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutineInternal(routine, methodName);
        }

        [Obsolete("StartCoroutine_Auto has been deprecated. Use StartCoroutine instead (UnityUpgradable) -> StartCoroutine([mscorlib] System.Collections.IEnumerator)", false)]
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        private Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_gameObject == null || !_gameObject.activeInHierarchy || _destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.Routine == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { Coroutines.Start(this, InvokeRoutine(methodName, time, -1f), null); }
        public void CancelInvoke() { Coroutines.Stop(this, c => c.MethodName != null && c.MethodName.StartsWith("Invoke:")); }
        public void CancelInvoke(string methodName) { Coroutines.Stop(this, c => c.MethodName == "Invoke:" + methodName); }

        private IEnumerator InvokeRoutine(string methodName, float time, float repeat)
        {
            if (time > 0f) yield return new WaitForSeconds(time);
            do
            {
                Messages.Send(this, methodName, null);
                if (repeat < 0f) yield break;
                yield return new WaitForSeconds(repeat);
            } while (true);
        }
    }
}
