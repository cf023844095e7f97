/*
 * Switches for assertion reports: isEnabled silences them, throwOnFalse makes OnFalse reports
 * throw.
 */
using System;

namespace Zaltanix.Frameworks.Assertion.Systems
{
    [Serializable]
    public class AssertionSystemSettings
    {
        public bool isEnabled = true;
        public bool throwOnFalse;
    }
}
