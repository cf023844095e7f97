// Stand-in for UnityEngine (Unity engine): the engine's message dispatch (Awake, Update, SendMessage, ...) found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly HashSet<Type> _engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        // The method `name` with `parameters` parameters (any access modifier, base classes included), or null.
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out var m)) return m;
                for (var t = type; t != null && !_engineBases.Contains(t); t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(Flags))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == parameters) { m = mi; break; }
                    if (m != null) break;
                }
                _cache[key] = m;
                return m;
            }
        }

        internal static bool Has(Object o, string name) { return Find(o.GetType(), name, 0) != null; }

        // Calls a parameterless message; an IEnumerator result runs as a coroutine. Exceptions are logged, as the engine does.
        internal static bool Call(Object target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            Invoke(target, m, null);
            return true;
        }

        internal static bool Send(Object target, string name, object value)
        {
            var m1 = Find(target.GetType(), name, 1);
            var m0 = Find(target.GetType(), name, 0);
            if (m1 != null && (value != null || m0 == null)) { Invoke(target, m1, new[] { value }); return true; }
            if (m0 != null) { Invoke(target, m0, null); return true; }
            return false;
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string name, object value)
        {
            var m = value != null ? Find(target.GetType(), name, 1) : null;
            m = m ?? Find(target.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        private static void Invoke(Object target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Debug.LogException(e); return; }
            // Any message that returns an IEnumerator is started as a coroutine here; Unity
            // refuses a coroutine Awake or Update.
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }
    }
}
