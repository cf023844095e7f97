/*
 * CarController publishes this each time a passenger leaves a parked car, carrying that passenger
 * and the car controller it came from.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleSpawnedFromCarEvent : IMessageBusEvent
    {
        public PeopleController People { get; private set; }
        public CarController Car { get; private set; }

        public PeopleSpawnedFromCarEvent(PeopleController people, CarController car)
        {
            this.People = people;
            this.Car = car;
        }
    }
}
