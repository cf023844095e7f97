/*
 * Requests "/ChatService/GetHistory" for one channel under the current session. chat_history is a
 * public field that this class never assigns.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.chat
{
	public class CallGetHistory : CallBase
	{
		[Zenject.Inject] public CoreServerSettings serverSettings;
		public string channel
		{
			set { AddParameter("channel", value); }
		}
		public string[] chat_history;
		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "/ChatService/GetHistory";
		}

		//  Factory
		public class Factory : CallCreator<CallGetHistory> {}
	}
}
