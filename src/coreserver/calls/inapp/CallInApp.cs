/*
 * Reports an in-app store purchase to "Buy/InApp" under the current session. Each setter adds one
 * purchase detail as a parameter, such as the receipt, key, quantity, currency, price, pack name
 * or IDFA. eState holds the result codes, and prizes and tid are plain fields that this class
 * never writes.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallInApp : CallBase
    {
        [Zenject.Inject(Id = "localplayer")] public UserModel player;

        [Zenject.Inject] private CoreServerSettings serverSettings;

        [Zenject.Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        // the values of result that the purchase callers switch on
        public static class eState
        {
            public const int USER_CANCEL = -1;
            public const int PURCHASED = 0;
            public const int CHECKED = 1;
            public const int ERROR = 2;
        }

        public GachaPrizesModel[] prizes;

        public string tid;

        public string inApp { set { AddParameter("inApp", value); } }
        public string receipt { set { AddParameter("receipt", value); } }
        public string key { set { AddParameter("key", value); } }
        /// <summary>
        /// The parameter key is "quantityStrign", exactly as the property name is spelled.
        /// </summary>
        public string QuantityStrign { set { AddParameter("quantityStrign", value); } }
        public string Quantity { set { AddParameter("quantity", value); } }
        public string CurrencyCode { set { AddParameter("currencyCode", value); } }
        public string PackName { set { AddParameter("packName", value); } }
        public string Idfa { set { AddParameter("idfa", value); } }
        /// <summary>
        /// Price is passed to AddParameter as a float, not converted to a string first.
        /// </summary>
        public float Price { set { AddParameter("price", value); } }

        /// <summary>
        /// This method is virtual, so a subclass can replace the command and session setup.
        /// </summary>
        [Zenject.Inject]
        public virtual void OnInject()
        {
            this.command = "Buy/InApp";
            this.AddParameter("session", serverSettings.session);
        }

        //  Factory

        public class Factory : CallCreator<CallInApp> { }
    }
}
