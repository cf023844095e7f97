/*
 * Message-bus event with no data, signalling a started product purchase.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleBuyProductStartedEvent : IMessageBusEvent
    {
        public PeopleBuyProductStartedEvent()
        {
        }
    }
}
