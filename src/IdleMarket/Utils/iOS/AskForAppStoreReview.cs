using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Utils.iOS
{
    public class AskForAppStoreReview : iOSAction
    {
        public FsmString TitleKey;
        public FsmString MessageKey;
        public FsmString AppId;

        public override void OnEnter()
        {
            string title = Language.Get(TitleKey.Value, "UI");
            string message = Language.Get(MessageKey.Value, "UI");
            RequestReview(title, message, AppId.Value);
            Finish();
        }

        public void RequestReview(string title, string message, string iTunesAppId)
        {
#if UNITY_IOS
        NativeUtils.Instance.RequestReview(title, message, iTunesAppId);
#endif
        }
    }
}
