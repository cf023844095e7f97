using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Renews the session after the game comes back from the background. The reply's session
    /// replaces the one in the server settings, so later calls use it.
    /// </summary>
    public class CallRefreshSession : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;

        public string session;

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/User/RefreshSession";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();

            if (!string.IsNullOrEmpty(session))
            {
                serverSettings.session = session;
            }
        }

        public class Factory : CallCreator<CallRefreshSession>
        {
        }
    }
}
