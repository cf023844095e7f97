using zaltanix.corebase;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
    /// <summary>
    /// A sale offered to the user, with the in-app that buys it.
    /// </summary>
    public interface ISale
    {
        string Id { get; }
        string InAppId { get; }
        InAppStaticModel InApp { get; set; }
        void AssociateWith(SaleDynamicModel data);
    }
}
