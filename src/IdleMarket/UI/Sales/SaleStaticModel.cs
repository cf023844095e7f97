/*
 * Static definition of a sale: its id, in_app value, start and end dates, and description text.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.UI.Sales
{
    public class SaleStaticModel
    {
        
        public string id;
        public string in_app;
        
        public System.DateTime date_start;
        
        public System.DateTime date_end;

        public string sale_description;
    }
}
