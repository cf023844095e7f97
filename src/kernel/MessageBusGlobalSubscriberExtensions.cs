using Zaltanix.Messaging;

namespace Zaltanix.Kernel {
	// bus.Notify(evt) sends the event under its own type; bus.Notify<T>() sends a default T
	public static class MessageBusGlobalSubscriberExtensions {
		public static void Notify<T>(this IMessageBusGlobalSubscriber bus, T data) where T : IMessageBusEvent {
			bus.Notify<T>(data);
		}

		public static void Notify<T>(this IMessageBusGlobalSubscriber bus) where T : struct, IMessageBusEvent {
			bus.Notify<T>(default(T));
		}
	}
}
