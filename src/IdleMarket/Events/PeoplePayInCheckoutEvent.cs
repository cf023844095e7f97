/*
 * CheckoutController publishes this after a checkout ends, carrying the person who paid and the
 * counter; the person is already out of that counter's queue.
 */
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeoplePayInCheckoutEvent : IMessageBusEvent
    {
        public PeopleController People { get; private set; }
        public CheckoutController Checkout { get; private set; }

        public PeoplePayInCheckoutEvent(PeopleController peopleController, CheckoutController checkout)
        {
            this.People = peopleController;
            this.Checkout = checkout;
        }
    }
}
