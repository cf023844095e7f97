namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    /// <summary>
    /// An incremental sale offered to the user.
    /// </summary>
    public interface IIncrementalSale
    {
        void AssociateWith(IncrementalSaleDynamicModel data);
    }
}
