/*
 * Launches a gacha spin through "/Spin/Launch". It also defines EventGachaCallSuccessful, the
 * message bus event that this call and the chest open calls raise on success. The spin parameter
 * is set before calling, and the prizes array is published to bus subscribers when the call
 * succeeds.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.helpers;
using Newtonsoft.Json;
using zaltanix.json;
using UnityEngine;
using Zaltanix.Kernel;
using Zaltanix.Messaging;

namespace zaltanix.coreserver.calls.gachas
{
    public class CallSpinLaunch : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel dynamicData;
        [Zenject.Inject] public IGameStaticModel    gameData;
        [Zenject.Inject(Id = "localplayer" )] public UserModel      player;

        [Zenject.Inject] private IMessageBusGlobalSubscriber _messageBus;

        public string spin { set { AddParameter("spin", value); } }
        public GachaPrizesModel[] prizes;


        /// <summary>
        /// The session is read from the constructor argument, because _messageBus and the other
        /// injected fields are unset until after construction.
        /// </summary>
        [Zenject.Inject]
        public CallSpinLaunch(CoreServerSettings settings)
        {
            this.command = "/Spin/Launch";
            this.AddParameter("session", settings.session);
        }

        protected override void OnTerminatedOk()
        {
            // Subscribers see the prizes before the base success handling runs.
            _messageBus.Notify(new EventGachaCallSuccessful(prizes));
            base.OnTerminatedOk();
        }

        //  Factory
        public class Factory : CallCreator<CallSpinLaunch> { }
    }

    /// <summary>
    /// This event is published by the spin call and the four chest open calls on success. It keeps
    /// a reference to the array it was given.
    /// </summary>
    public class EventGachaCallSuccessful : IMessageBusEvent
    {
        public GachaPrizesModel[] prizes;

        public EventGachaCallSuccessful(GachaPrizesModel[] newPrizes)
        {
            prizes = newPrizes;
        }
    }
}
