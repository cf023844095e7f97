/*
 * Holds a money van's identifier and multiplier, both fixed by the constructor, so outside code
 * can read them but never change them after construction.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanModel
    {
        public int Id
        {
            get;
            private set;
        }

        public float Multiplier
        {
            get;
            private set;
        }

        protected MoneyVanStaticModel Template
        {
            get;
            private set;
        }

        public MoneyVanModel(int id, float multiplier)
        {
            Id = id;
            Multiplier = multiplier;
        }
    }
}
