/*
 * Posts a chat message to "/ChatService/AddMessage" under the current session. The channel and
 * message setters only add parameters, and nothing is kept for reading back.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.chat
{
	public class CallAddMessage : CallBase
	{
		[Zenject.Inject] public CoreServerSettings serverSettings;
		public string channel
		{
			set { AddParameter("channel", value); }
		}
		public string message
		{
			set { AddParameter("message", value); }
		}

		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "/ChatService/AddMessage";
		}

		//  Factory
		public class Factory : CallCreator<CallAddMessage> {}
	}
}
