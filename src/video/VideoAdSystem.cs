/*
 * Initialize attaches to the provider's four actions once. ShowVideo and PreloadVideo each keep
 * one pending callback, and the provider's answers use it up. Every way a video ends goes through
 * FinishVideo, and IsPlayingVideo lets that run only once per video. The counts are kept in
 * PlayerPrefs, so they last beyond the session.
 */
using System;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Events;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.video
{
    /// <summary>
    /// Plays the rewarded videos of the game through the video ad provider. ShowVideo answers
    /// true only when the video was watched to its reward; an unavailable, failed or closed video
    /// answers false. One video plays at a time. Each video shown counts towards the videos of the
    /// day and the total, which the playback events carry.
    /// </summary>
    public class VideoAdSystem
    {
        /// <summary>
        /// PlayerPrefs keys for the all-time count, the count of the current day, and that day as a
        /// number from Today.
        /// </summary>
        private const string VideoCountTotalKey = "VIDEO_COUNT_TOTAL";
        private const string VideoCountTodayKey = "VIDEO_COUNT_TODAY";
        private const string VideoCountDayKey = "VIDEO_COUNT_DAY";

        [Inject] private VideoAdProvider _provider;
        [Inject] private IMessageBus _messageBus;
        [Inject] private IAnalyticsProvider _analytics;

        private Action<bool> _onVideoFinished;
        private Action<bool> _onVideoPreloaded;
        private string _placement;

        public bool IsInitialized { get; private set; }

        public bool IsPlayingVideo { get; private set; }

        public int VideoCountTotal
        {
            get { return PlayerPrefs.GetInt(VideoCountTotalKey); }
        }

        public int VideoCountToday
        {
            // When the stored day is not Today, the day count reads 0 without being cleared in
            // storage; the next CountVideo overwrites both keys.
            get { return PlayerPrefs.GetInt(VideoCountDayKey) == Today ? PlayerPrefs.GetInt(VideoCountTodayKey) : 0; }
        }

        private static int Today
        {
            get
            {
                DateTime now = DateTime.Now;
                return now.Year * 10000 + now.Month * 100 + now.Day;
            }
        }

        public void Initialize()
        {
            // A second call would attach the handlers again, and each answer from the provider
            // would then run twice.
            if (IsInitialized)
            {
                return;
            }

            _provider.OnVideoFinishedAction += OnVideoFinished;
            _provider.OnVideoPlaybackFailed += OnVideoPlaybackFailed;
            _provider.OnVideoReceivedAction += OnVideoReceived;
            _provider.OnVideoNotReceivedAction += OnVideoNotReceived;

            _provider.Initialize();
            IsInitialized = true;

            Debug.Log("#Video# Video ad system initialized with provider " + _provider.AdProvider);
        }

        /// <summary>
        /// Answers at once when a video is ready; otherwise when the provider tells whether one
        /// was received.
        /// </summary>
        public void PreloadVideo(Action<bool> onFinished)
        {
            if (IsVideoAvailable())
            {
                onFinished?.Invoke(true);
                return;
            }

            // Only one preload callback is kept: a second PreloadVideo before the provider answers
            // replaces the first, and the first is never called.
            _onVideoPreloaded = onFinished;
            _provider.PreloadVideo();
        }

        public bool IsVideoAvailable()
        {
            return _provider.IsVideoAvailable;
        }

        public void ShowVideo(string placement, Action<bool> onFinished = null)
        {
            if (IsPlayingVideo)
            {
                Debug.LogWarning("#Video# A video is already playing. Ignoring the video for " + placement);
                onFinished?.Invoke(false);
                return;
            }

            if (!IsVideoAvailable())
            {
                Debug.Log("#Video# No video available for " + placement);
                SendVideoAnalytic(VideoAdEvent.VIDEO_AD_EVENT_ACTION.NoVideos, placement);
                onFinished?.Invoke(false);
                return;
            }

            _placement = placement;
            _onVideoFinished = onFinished;
            // Set before the provider is asked to play, so an answer the provider gives during
            // ShowVideo still passes the FinishVideo guard.
            IsPlayingVideo = true;

            // The video is counted before it plays, so the started and finished events include it;
            // a video the provider refuses to play still counts.
            CountVideo();
            Debug.Log("#Video# Showing video for " + placement + " (" + VideoCountToday + " today, " + VideoCountTotal + " in total)");
            SendVideoAnalytic(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Printed, placement);
            _messageBus.Notify(new VideoPlaybackStartedEvent(VideoCountToday, VideoCountTotal));

            if (!_provider.ShowVideo())
            {
                // The provider refused to play. FinishVideo clears IsPlayingVideo, reports
                // Cancelled and answers the caller false.
                FinishVideo(false);
            }
        }

        private void CountVideo()
        {
            // On a new day VideoCountToday already reads 0, so the first video of the day stores 1
            // together with the new day.
            int videosToday = VideoCountToday + 1;
            PlayerPrefs.SetInt(VideoCountDayKey, Today);
            PlayerPrefs.SetInt(VideoCountTodayKey, videosToday);
            PlayerPrefs.SetInt(VideoCountTotalKey, VideoCountTotal + 1);
        }

        private void OnVideoFinished(string provider, bool rewarded)
        {
            FinishVideo(rewarded);
        }

        private void OnVideoPlaybackFailed()
        {
            FinishVideo(false);
        }

        private void FinishVideo(bool success)
        {
            // Ignores a second end for the same video, such as a failure after the finish, and any
            // provider answer when no video was started here.
            if (!IsPlayingVideo)
            {
                return;
            }

            IsPlayingVideo = false;
            Debug.Log("#Video# Video for " + _placement + " finished. Rewarded: " + success);

            SendVideoAnalytic(success ? VideoAdEvent.VIDEO_AD_EVENT_ACTION.Saw : VideoAdEvent.VIDEO_AD_EVENT_ACTION.Cancelled, _placement);
            _messageBus.Notify(new VideoPlaybackFinishedEvent(success, VideoCountToday, VideoCountTotal));

            // The field is cleared before the callback runs, so a caller that starts another video
            // from inside it keeps its new callback.
            Action<bool> onFinished = _onVideoFinished;
            _onVideoFinished = null;
            onFinished?.Invoke(success);
        }

        private void OnVideoReceived()
        {
            SendVideoAnalytic(VideoAdEvent.VIDEO_AD_EVENT_ACTION.Available, null);
            AnswerPreload(true);
        }

        private void OnVideoNotReceived()
        {
            AnswerPreload(false);
        }

        private void AnswerPreload(bool received)
        {
            Action<bool> onPreloaded = _onVideoPreloaded;
            _onVideoPreloaded = null;
            onPreloaded?.Invoke(received);
        }

        private void SendVideoAnalytic(VideoAdEvent.VIDEO_AD_EVENT_ACTION action, string placement)
        {
            _analytics.SendEvent(new VideoAdEvent(action, placement, _provider.AdProvider.ToString()));
        }
    }
}
