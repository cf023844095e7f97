/*
 * Starts opening a chest through "/ChestsService/StartOpen" under the session given at
 * construction. Unlike the finish calls, it publishes no prize event on success.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.helpers;
using Newtonsoft.Json;
using zaltanix.json;
using UnityEngine;

namespace zaltanix.coreserver.calls.chests
{
    public class CallStartOpen : CallChestsBase
    {
        [Zenject.Inject]
        public CallStartOpen(CoreServerSettings settings)
        {
            this.command = "/ChestsService/StartOpen";
            this.AddParameter("session", settings.session);
        }

        //  Factory
        public class Factory : CallCreator<CallStartOpen> { }
    }
}
