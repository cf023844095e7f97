// Stand-in for the IronSource SDK (rewarded video ads): IronSourceEvents, the SDK's callbacks; a hidden object raises them one step per frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action onOfferwallClosedEvent;

    /// <summary>
    /// Unlike the real class, which relays callbacks sent by the native SDK, events here come only
    /// from steps the IronSource stub queues.
    /// </summary>
    private static readonly Queue<Action> _steps = new Queue<Action>();
    private static IronSourceEvents _runner;
    private static bool _runnerCreated;

    /// <summary>Queues steps; each runs on its own later frame, in order.</summary>
    internal static void Schedule(IEnumerable<Action> steps)
    {
        EnsureRunner();
        foreach (Action step in steps)
            _steps.Enqueue(step);
    }

    /// <summary>After an engine reset destroyed the runner, the previous run's queue and ad state are dropped.</summary>
    internal static void ForgetPreviousRun()
    {
        if (_runnerCreated && _runner == null)
        {
            _runnerCreated = false;
            _steps.Clear();
            IronSource.Agent.ResetState();
        }
    }

    private static void EnsureRunner()
    {
        ForgetPreviousRun();
        if (_runner == null)
        {
            var gameObject = new GameObject("[IronSourceEvents]");
            DontDestroyOnLoad(gameObject);
            _runner = gameObject.AddComponent<IronSourceEvents>();
            _runnerCreated = true;
        }
    }

    /// <summary>
    /// One queued step per frame, so an ad's open, reward and close land on separate frames rather
    /// than when a real ad ends.
    /// </summary>
    private void Update()
    {
        if (_steps.Count > 0)
            _steps.Dequeue()();
    }

    internal static void RaiseRewardedVideoAvailabilityChanged(bool available)
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAvailabilityChangedEvent " + available);
        if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available);
    }

    internal static void RaiseRewardedVideoAdOpened()
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdOpenedEvent");
        if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
    }

    internal static void RaiseRewardedVideoAdStarted()
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdStartedEvent");
        if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent();
    }

    internal static void RaiseRewardedVideoAdEnded()
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdEndedEvent");
        if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent();
    }

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdRewardedEvent " + placement.getPlacementName());
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdClosedEvent");
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
    {
        Debug.Log("IronSourceEvents.onRewardedVideoAdShowFailedEvent " + error);
        if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
    }
}
