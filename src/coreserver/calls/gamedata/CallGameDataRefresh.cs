/*
 * Requests "GameData/Refresh" under the current session. The login base falls back to this call
 * when the game data bundle cannot be downloaded.
 */
using zaltanix.corebase.user;
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.gamedata
{
    public class CallGameDataRefresh : CallBase
    {
        [Zenject.Inject] protected CoreServerSettings serverSettings;

        [Zenject.Inject] public IGameStaticModel gameData;

        public string id_user
        {
            set { AddParameter("id_user", value); }
        }


        /// <summary>
        /// This is method injection, so it runs after serverSettings is filled.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.AddParameter("session", serverSettings.session);
            this.command = "GameData/Refresh";
        }

        // Factory
        public class Factory : CallCreator<CallGameDataRefresh> {}
    }
}
