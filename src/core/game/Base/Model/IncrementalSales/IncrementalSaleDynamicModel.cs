namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    /// <summary>
    /// An incremental sale offered to the user.
    /// </summary>
    public class IncrementalSaleDynamicModel
    {
        public string id;
        public string template_id;
    }
}
