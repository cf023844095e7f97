/*
 * Sends a friend invite by nick to "Friends/Invite" under the current session. Nick goes directly
 * into callParameters.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.friends
{
	public class CallInvite : CallBase
	{
		[Zenject.Inject] public CoreServerSettings serverSettings;
		public string FullNick
		{
			set { callParameters.Add("nick", value); }
		}

		[Zenject.Inject]
		public void OnInject()
		{
			this.AddParameter("session", serverSettings.session);
			this.command = "Friends/Invite";
		}

		//  Factory
		public class Factory : CallCreator<CallInvite> {}
	}
}
