/*
 * Answers each check with whether it held and, when it did not, passes the message to Report.
 * Report can stay silent, throw or write an error log, depending on the optional settings and the
 * error mode.
 */
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Assertion.Systems
{
    public class AssertionSystem : IAssertionSystem
    {
        /// <summary>
        /// With no settings bound, reports are always logged and never thrown.
        /// </summary>
        [InjectOptional] private AssertionSystemSettings _settings;

        public bool IsEqual(int expected, int actual, string message, EErrorMode errorMode = EErrorMode.OnFalse)
        {
            bool holds = expected == actual;
            if (!holds)
            {
                // The message carries both values, e.g. "Gold (expected 5, got 3)".
                Report($"{message} (expected {expected}, got {actual})", errorMode);
            }
            return holds;
        }

        public bool IsNotEqual(object value, object other, string message, EErrorMode errorMode = EErrorMode.OnFalse)
        {
            bool holds = !AreEqual(value, other);
            if (!holds)
            {
                Report(message, errorMode);
            }
            return holds;
        }

        /// <summary>
        /// A destroyed engine object counts as null, as the engine's own comparison does.
        /// </summary>
        private static bool AreEqual(object a, object b)
        {
            // The engine's == treats a destroyed object as null, while Equals would see a live
            // reference and answer false.
            if (a is UnityEngine.Object engineObjectA && b == null)
            {
                return engineObjectA == null;
            }
            if (b is UnityEngine.Object engineObjectB && a == null)
            {
                return engineObjectB == null;
            }
            return Equals(a, b);
        }

        private void Report(string message, EErrorMode errorMode)
        {
            // isEnabled false silences every report, of either mode.
            if (_settings != null && !_settings.isEnabled)
            {
                return;
            }

            // EElog never reaches this throw; only OnFalse with throwOnFalse set does.
            if (errorMode == EErrorMode.OnFalse && _settings != null && _settings.throwOnFalse)
            {
                throw new InvalidOperationException("#Assertion# " + message);
            }

            Debug.LogError("#Assertion# " + message);
        }
    }
}
