/*
 * Builds the User/ConvertResource call, which sends the amount and resource parameters beside the
 * session.
 */
using zaltanix.corebase.user;
using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserConvertResource : CallBase
    {
        [Zenject.Inject(Id = "localplayer")] public UserModel player;

        [Zenject.Inject] private CoreServerSettings serverSettings;

        [JsonIgnore]
        public int amount
        {
            set { AddParameter("amount", value); }
        }

        [JsonIgnore]
        public string resource
        {
            set { AddParameter("resource", value); }
        }

        /// <summary>
        /// Zenject runs this after field injection, so serverSettings is set, and the session sent
        /// is the one at creation.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.command = "User/ConvertResource";
            this.AddParameter("session", serverSettings.session);
        }
    }
}
