/*
 * Requests "Buy/Test" with a tid under the current session. The bool field v is never written in
 * this class.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Exceptions;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallTestTid : CallBase
    {
        public bool v;

        [Zenject.Inject] private CoreServerSettings serverSettings;

        public string tid { set { AddParameter("tid", value); } }


        /// <summary>
        /// This runs after injection has filled serverSettings.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.command = "Buy/Test";
            this.AddParameter("session", serverSettings.session);
        }

        //  Factory

        public class Factory : CallCreator<CallTestTid> { }
    }
}
