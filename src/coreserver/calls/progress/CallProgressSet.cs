/*
 * Saves story progress through "Progress/Set" by sending the chapter and current level. The
 * session is added only when Call runs.
 */
using zaltanix.corebase;

namespace zaltanix.coreserver.calls.progress
{
    public class CallProgressSet : CallBase
    {
        [Zenject.Inject(Id="localplayer")] public IGameDynamicModel dynamicData;
        [Zenject.Inject] private CoreServerSettings serverSettings;

        public string chapter
        {
            set { AddParameter("chapter", value); }
        }

        public int currentLevel
        {
            // The int is passed to AddParameter as it is.
            set { AddParameter("current_level", value); }
        }

        [Zenject.Inject]
        public void OnInject()
        {
            this.command = "Progress/Set";
        }

        /// <summary>
        /// The session is taken from serverSettings at call time, so a session renewed after
        /// creation is used. Each call to Call adds it again.
        /// </summary>
        public override void Call(System.Action<CallBase> actionOnOk = null, System.Action<CallBase> actionOnFail = null)
        {
            this.AddParameter("session", serverSettings.session);

            base.Call(actionOnOk, actionOnFail);
        }

        // Factory

        public class Factory : CallCreator<CallProgressSet> { }
    }
}
