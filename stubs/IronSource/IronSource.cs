// Stand-in for the IronSource SDK (rewarded video ads): IronSource.Agent logs each call; a rewarded video is available after init, and a shown one opens, rewards and closes on later frames.
using System;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource _agent = new IronSource();

    private bool _available;
    private bool _showing;

    public static IronSource Agent
    {
        get { return _agent; }
    }

    public void init(string appKey)
    {
        Debug.Log("IronSource.init " + appKey);
        // Unlike the real SDK, which loads ads from its networks, no request is made: the video
        // counts as available one frame later and stays so.
        IronSourceEvents.Schedule(new Action[]
        {
            () =>
            {
                _available = true;
                IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true);
            }
        });
    }

    /// <summary>
    /// Like the four methods after it, this only logs; the real SDK acts on the call.
    /// </summary>
    public void setUserId(string userId)
    {
        Debug.Log("IronSource.setUserId " + userId);
    }

    public void shouldTrackNetworkState(bool track)
    {
        Debug.Log("IronSource.shouldTrackNetworkState " + track);
    }

    public void setAdaptersDebug(bool enabled)
    {
        Debug.Log("IronSource.setAdaptersDebug " + enabled);
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource.validateIntegration");
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("IronSource.onApplicationPause " + isPaused);
    }

    /// <summary>True from the frame after init (when availability is reported) while no video is on screen.</summary>
    public bool isRewardedVideoAvailable()
    {
        IronSourceEvents.ForgetPreviousRun();
        return _available && !_showing;
    }

    /// <summary>Frame by frame: opened, started; ended, rewarded; closed. Without a video: show failed.</summary>
    public void showRewardedVideo()
    {
        Debug.Log("IronSource.showRewardedVideo");
        IronSourceEvents.ForgetPreviousRun();
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.Schedule(new Action[]
            {
                () => IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show"))
            });
            return;
        }

        _showing = true;
        IronSourceEvents.Schedule(new Action[]
        {
            () =>
            {
                IronSourceEvents.RaiseRewardedVideoAdOpened();
                IronSourceEvents.RaiseRewardedVideoAdStarted();
            },
            () =>
            {
                IronSourceEvents.RaiseRewardedVideoAdEnded();
                IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement("DefaultRewardedVideo"));
            },
            () =>
            {
                _showing = false;
                IronSourceEvents.RaiseRewardedVideoAdClosed();
            }
        });
    }

    public void showOfferwall()
    {
        Debug.Log("IronSource.showOfferwall (no offerwall here)");
    }

    /// <summary>
    /// Fixed at false, so offerwall events are never raised; the real SDK reports whether an
    /// offerwall is ready.
    /// </summary>
    public bool isOfferwallAvailable()
    {
        return false;
    }

    internal void ResetState()
    {
        _available = false;
        _showing = false;
    }
}

public class IronSourceConfig
{
    private static readonly IronSourceConfig _instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return _instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
        Debug.Log("IronSourceConfig.setClientSideCallbacks " + status);
    }
}

public class IronSourceError
{
    private readonly int _code;
    private readonly string _description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        _code = errorCode;
        _description = errorDescription;
    }

    public int getErrorCode()
    {
        return _code;
    }

    public override string ToString()
    {
        return _code + " : " + _description;
    }
}

public class IronSourcePlacement
{
    private readonly string _placementName;

    public IronSourcePlacement(string placementName)
    {
        _placementName = placementName;
    }

    public string getPlacementName()
    {
        return _placementName;
    }
}
