namespace Zaltanix.Core.Game.Base.Model.Sales
{
    /// <summary>
    /// A sale offered to the user: its in-app and when it ends (server unix seconds).
    /// </summary>
    public class SaleDynamicModel
    {
        public string id;
        public string in_app;
        public int end_time;
    }
}
