/*
 * Checks the message bus resolved from the container. The global-subscriber and plain bus
 * interfaces resolve to the same object. Notify of an event type reaches both its local and its
 * global subscribers, and none of another type. UnSubscribe, UnSubscribeFromGlobalBus and ClearAll
 * stop delivery. The two private event structs differ only in type, so each can test dispatch by
 * type.
 */
using System;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Xunit;

namespace Tests {
    public class MessageBusControllerTests {
        private struct PingEvent : IMessageBusEvent {
            public int value;
        }

        private struct OtherEvent : IMessageBusEvent {
        }

        [Fact]
        public void EveryoneSharesOneBusWhoseNotifyReachesLocalAndGlobalSubscribersOfThatType() {
            using(BootedGame game = new BootedGame()) {
                IMessageBusGlobalSubscriber bus = game.container.Resolve<IMessageBusGlobalSubscriber>();
                Assert.Same(bus, game.container.Resolve<IMessageBus>());

                int local = 0, global = 0, other = 0;
                bus.Subscribe<PingEvent>(e => local += ((PingEvent)e).value);
                bus.SubscribeToGlobalBus<PingEvent>(e => global += ((PingEvent)e).value);
                bus.Subscribe<OtherEvent>(e => other++);

                // 5 and then 1 are sent, once through each interface, so both Ping handlers sum to
                // 6 and the OtherEvent handler stays at 0.
                bus.Notify(new PingEvent { value = 5 });
                ((IMessageBus)bus).Notify(new PingEvent { value = 1 });

                Assert.Equal(6, local);
                Assert.Equal(6, global);
                Assert.Equal(0, other);
            }
        }

        [Fact]
        public void UnsubscribedAndClearedHandlersReceiveNothing() {
            using(BootedGame game = new BootedGame()) {
                IMessageBusGlobalSubscriber bus = game.container.Resolve<IMessageBusGlobalSubscriber>();
                int local = 0, global = 0, kept = 0;
                // The handlers are kept in variables so that the same delegate instances can be
                // passed to the unsubscribe calls.
                Action<IMessageBusEvent> localHandler = e => local++;
                Action<IMessageBusEvent> globalHandler = e => global++;
                bus.Subscribe<PingEvent>(localHandler);
                bus.SubscribeToGlobalBus<PingEvent>(globalHandler);
                bus.Subscribe<PingEvent>(e => kept++);

                bus.UnSubscribe<PingEvent>(localHandler);
                bus.UnSubscribeFromGlobalBus<PingEvent>(globalHandler);
                bus.Notify(new PingEvent());
                Assert.Equal(0, local);
                Assert.Equal(0, global);
                Assert.Equal(1, kept);

                bus.SubscribeToGlobalBus<PingEvent>(globalHandler);
                // ClearAll removes the resubscribed global handler and also the kept local one, so
                // neither counter moves on the second Notify.
                bus.ClearAll();
                bus.Notify(new PingEvent());
                Assert.Equal(0, global);
                Assert.Equal(1, kept);
            }
        }
    }
}
