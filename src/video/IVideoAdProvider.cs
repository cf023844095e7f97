using System;
using Zenject;

namespace zaltanix.video
{
    public enum EError
    {
        VideoNotLoaded = -1,
        NoInternetConnection = 520,
        ServerResponseFailed = 510,
        DailyCapReached = 526,
        NoAdsToShow = 509,
        PlacementCapReached = 524,
    }

    public enum EProvider
    {
        None = -1,
        UnityAds,
        CharBoost,
        Flurry,
        AdColony,
        SuperSonic,
        IronSource,
        MaxServiceId
    }

    public interface IVideoAdProvider : IInitializable, IDisposable
    {
        // current ad provider who we are using right now
        EProvider AdProvider { get; }
        // sets user id to the ad provider if it supports it
        string UserId { set; }
        // check if there is an available video to show
        bool IsVideoAvailable { get; }

        // load the video
        void PreloadVideo();
        // open the video ad and return if it was shown
        bool ShowVideo();
    }
}
