using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Kernel.Event {
	// a scene is being left: assets kept until then (CleanType.ON_EXIT_SCENE) may go
	public class ExitSceneEvent : IMessageBusEvent {
	}
}
