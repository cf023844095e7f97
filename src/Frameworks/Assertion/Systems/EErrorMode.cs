namespace Zaltanix.Frameworks.Assertion.Systems
{
    /// <summary>
    /// How a failed assertion is reported: OnFalse follows the assertion settings (an error log,
    /// or an exception when they ask for one); EElog only writes the error log.
    /// </summary>
    public enum EErrorMode
    {
        OnFalse,
        EElog
    }
}
