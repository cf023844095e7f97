/*
 * Event with no data that CheckoutController publishes after serving the person at the front.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleCheckoutFinishedEvent : IMessageBusEvent
    {
        public PeopleCheckoutFinishedEvent()
        {
        }
    }
}
