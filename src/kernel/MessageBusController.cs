/*
 * Combines a global and a local message bus behind one IMessageBus. Notifications go to both
 * buses, global first. Plain subscriptions go to the local bus only, and global subscriptions need
 * the explicit methods.
 */
using Zaltanix.Messaging;
using Zenject;
using System;

namespace Zaltanix.Kernel {
	public class MessageBusController : IMessageBusGlobalSubscriber, IMessageBus {
		[Inject]
		IMessageBus GlobalBus;
		[Inject]
		IMessageBus LocalBus;

		public void ClearAll() {
			GlobalBus.ClearAll();
			LocalBus.ClearAll();
		}

		public void Notify<T>(IMessageBusEvent data) {
			GlobalBus.Notify<T>(data);
			LocalBus.Notify<T>(data);
		}

		public void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handlerToAdd) {
			GlobalBus.Subscribe<T>(handlerToAdd);
		}

		public void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handlerToRemove) {
			GlobalBus.UnSubscribe<T>(handlerToRemove);
		}

		public void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd) {
			LocalBus.Subscribe<T>(handlerToAdd);
		}

		public void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove) {
			LocalBus.UnSubscribe<T>(handlerToRemove);
		}

		/// <summary>
		/// Disposes the local bus but keeps the reference. Dispose, unlike this method, also nulls
		/// both buses, so any later call fails.
		/// </summary>
		internal void ClearLocalBus() {
			LocalBus.Dispose();
		}

		public void Dispose() {
			GlobalBus.Dispose();
			LocalBus.Dispose();
			GlobalBus = null;
			LocalBus = null;
		}
	}
}
