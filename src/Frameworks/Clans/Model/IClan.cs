namespace Zaltanix.Frameworks.Clans.Model
{
    /// <summary>
    /// A clan, as the clan warehouse keeps it.
    /// </summary>
    public interface IClan
    {
    }
}
