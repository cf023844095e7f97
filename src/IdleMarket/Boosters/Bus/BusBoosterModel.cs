/*
 * Holds a bus's fixed identity and how many clients it carries; the system keys buses by Id.
 */
namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterModel
    {
        public readonly string Id;
        public readonly int PeopleInsideCount;



        public BusBoosterModel(string id, int peopleInsideCount)
        {
            this.Id = id;
            this.PeopleInsideCount = peopleInsideCount;
        }
    }
}
