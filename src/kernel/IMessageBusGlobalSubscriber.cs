using System;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel {
	// a bus with a global side next to the local one: Notify reaches the subscribers of both
	public interface IMessageBusGlobalSubscriber : IMessageBus {
		void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handlerToAdd);
		void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handlerToRemove);
	}
}
