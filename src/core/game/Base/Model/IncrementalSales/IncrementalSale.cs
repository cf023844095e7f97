namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    /// <summary>
    /// An incremental sale of the user's dynamic data.
    /// </summary>
    public class IncrementalSale : IIncrementalSale
    {
        public IncrementalSaleDynamicModel Data { get; private set; }

        public void AssociateWith(IncrementalSaleDynamicModel data)
        {
            Data = data;
        }
    }
}
