/*
 * Event with no data that CheckoutController publishes when it starts serving the front person.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleCheckoutStartedEvent : IMessageBusEvent
    {
        public PeopleCheckoutStartedEvent()
        {
        }
    }
}
