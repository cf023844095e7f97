/*
 * Static tier: an id, a list of sale ids and a rotation_hours value.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.UI.Sales
{
    public class SaleTierStaticModel
    {
        
        
        public string id;

        public string[] sales;
        
        public int rotation_hours;
        
    }
}
