namespace Zaltanix.Frameworks.Assertion.Systems
{
    /// <summary>
    /// Checks that callers rely on: each answers whether the check held and reports it when it did
    /// not, so the caller can stop on a false answer.
    /// </summary>
    public interface IAssertionSystem
    {
        bool IsEqual(int expected, int actual, string message, EErrorMode errorMode = EErrorMode.OnFalse);

        bool IsNotEqual(object value, object other, string message, EErrorMode errorMode = EErrorMode.OnFalse);
    }
}
