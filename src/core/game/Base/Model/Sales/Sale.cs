using zaltanix.corebase;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
    /// <summary>
    /// A sale of the user's dynamic data; the sales warehouse resolves its in-app from the static
    /// data.
    /// </summary>
    public class Sale : ISale
    {
        public SaleDynamicModel Data { get; private set; }

        public string Id { get { return Data.id; } }
        public string InAppId { get { return Data.in_app; } }
        public InAppStaticModel InApp { get; set; }

        public void AssociateWith(SaleDynamicModel data)
        {
            Data = data;
        }
    }
}
