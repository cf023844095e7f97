/*
 * Finishes opening a free chest through "/FreeChestsService/FinishOpen". Apart from the command
 * path, it behaves like the chest FinishOpen call: it announces the prizes on the message bus and
 * then completes through the base.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.helpers;
using Newtonsoft.Json;
using zaltanix.json;
using UnityEngine;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Messaging;

namespace zaltanix.coreserver.calls.chests
{
    public class CallFinishOpenFree : CallChestsBase
    {
        [Zenject.Inject] private IMessageBusGlobalSubscriber _messageBus;

        public GachaPrizesModel[] prizes;


        /// <summary>
        /// The session comes from the constructor parameter, since injected fields are not yet
        /// filled when the constructor runs.
        /// </summary>
        [Zenject.Inject]
        public CallFinishOpenFree(CoreServerSettings settings)
        {
            this.command = "/FreeChestsService/FinishOpen";
            this.AddParameter("session", settings.session);
        }

        protected override void OnTerminatedOk()
        {
            // Subscribers receive the prizes before the base success handling runs.
            _messageBus.Notify(new EventGachaCallSuccessful(prizes));
            base.OnTerminatedOk();
        }

        //  Factory
        public class Factory : CallCreator<CallFinishOpenFree> { }
    }
}
