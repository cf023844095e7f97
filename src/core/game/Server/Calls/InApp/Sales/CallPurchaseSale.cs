/*
 * A server call that buys a sale; the sale id and the receipt become call parameters as they are
 * assigned, alongside the session.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallPurchaseSale : CallBase
    {
        [Zenject.Inject(Id = "localplayer")] public UserModel player;

        [Zenject.Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        [Zenject.Inject] private CoreServerSettings serverSettings;

        [JsonIgnore]
        public string saleId { set { AddParameter("saleId", value); } }

        [JsonIgnore]
        public string receipt { set { AddParameter("receipt", value); } }

        /// <summary>
        /// Zenject runs [Inject] methods after filling injected fields, so serverSettings is
        /// already set when the session is read here.
        /// </summary>
        [Zenject.Inject]
        public void OnInject()
        {
            this.command = "Buy/Sale";
            this.AddParameter("session", serverSettings.session);
        }
    }
}
