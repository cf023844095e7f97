/*
 * Sends a gift to a friend through "Friends/SendGift" under the current session. The receiving
 * nick is written straight into callParameters, not through AddParameter.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;

namespace zaltanix.coreserver.calls.friends
{
    public class CallSendGift : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )] public UserModel      player;
        [Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel      dynamicData;
        [Zenject.Inject] public CoreServerSettings serverSettings;
        public string FullNick
        {
            set { callParameters.Add("nick", value); }
        }
        /// <summary>
        /// This injection method runs after serverSettings has been filled, which is why the
        /// session can be read here.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.AddParameter("session", serverSettings.session);
            this.command = "Friends/SendGift";
        }
        //  Factory
        public class Factory : CallCreator<CallSendGift> {}
    }
}
