using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    /// <summary>
    /// Buys the next level of a premium research with the premium resource. The reply carries the
    /// player's resources and the research's new level in the dynamic data.
    /// </summary>
    public class CallLevelUpPremium : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;
        [Inject(Id = "localplayer")] public UserModel player;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        [JsonIgnore]
        public string templateId
        {
            set { AddParameter("template_id", value); }
        }

        [JsonIgnore]
        public int time
        {
            set { AddParameter("time", value.ToString()); }
        }

        [Inject]
        public void OnInject()
        {
            AddParameter("session", serverSettings.session);
            command = "/Premium/LevelUp";
        }

        public class Factory : CallCreator<CallLevelUpPremium>
        {
        }
    }
}
