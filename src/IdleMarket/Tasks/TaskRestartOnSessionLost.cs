/*
 * A task that subscribes a handler to global server error events and completes at once. From then
 * on, any server error carrying the session-not-found code makes the restart manager restart the
 * game.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.Kernel;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskRestartOnSessionLost : Task
	{
		[Inject] private RestartManager _restartManager;
		[Inject] private IMessageBusGlobalSubscriber _messageBus;

		protected override void DoStart()
		{
			// Unsubscribing before subscribing keeps a rerun of this task from registering the
			// handler twice.
			_messageBus.UnSubscribeFromGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
			_messageBus.SubscribeToGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
			
			Complete();
		}

		private void OnServerErrorEvent(IMessageBusEvent message)
		{
			if (((CallServerErrorEvent)message).ErrorCode == zaltanix.ErrorCodes.ResultSessionNotFound) {
				_restartManager.Restart();
			}
		}
	}
}
