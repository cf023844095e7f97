using System.Collections.Generic;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Logs in the user this device registered (the id kept in LocalUserId); the reply is the
    /// register reply: session, server time, game data bundle, player and dynamic data.
    /// </summary>
    public class CallUserLogin : CallUserRegisterLoginBase
    {
        public Dictionary<string, string[]> chat_history;

        [JsonIgnore]
        public string id_user
        {
            set { AddParameter("id_user", value); }
        }

        [JsonIgnore]
        public string device
        {
            set { AddParameter("device", value); }
        }

        [JsonIgnore]
        public string lang
        {
            set { AddParameter("lang", value); }
        }

        [JsonIgnore]
        public string country
        {
            set { AddParameter("country", value); }
        }

        [Inject]
        public void OnInject()
        {
            this.command = "User/Login";
            this.device = UnityEngine.SystemInfo.deviceName + " " + UnityEngine.SystemInfo.deviceModel;
        }

        protected override void FinishedOk()
        {
            this.gameData.LocalUserId = this.player.id_user;
            this.userController.Show(this.player);
            this.chatController.ProcessMessageHistory(chat_history);
        }
    }
}
