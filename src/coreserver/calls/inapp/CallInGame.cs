/*
 * Buys an item with in-game resources through "Buy/InGame". The error constants name the failure
 * codes 2 and 3.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;

using zaltanix.coreserver.calls.gachas;
namespace zaltanix.coreserver.calls.inapp
{
    public class CallInGame : CallBase
    {
        [Zenject.Inject(Id = "localplayer")] public UserModel       player;

        [Zenject.Inject] private CoreServerSettings serverSettings;

        [Zenject.Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        public GachaPrizesModel[] prizes;

        //  CallBack Error Codes
        public const int ERROR_INGAME_NOT_FOUND = 2;
        public const int ERROR_INGAME_INSUFFICIENT_RESOURCES = 3;


        public string inGame { set { AddParameter("inGame", value); } }
        /// <summary>
        /// This only sets the command; the session is added later, in Call.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.command = "Buy/InGame";
        }

		/// <summary>
		/// The session is read when Call runs, not at injection, so a session changed after
		/// creation is the one sent. This runs on every Call, so calling twice adds the session
		/// twice.
		/// </summary>
		public override void Call(System.Action<CallBase> actionOnOk = null, System.Action<CallBase> actionOnFail = null)
		{
			this.AddParameter("session", serverSettings.session);
			base.Call(actionOnOk, actionOnFail);
		}

        //  Factory

        public class Factory : CallCreator<CallInGame> {}
    }
}
