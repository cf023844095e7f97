/*
 * One ad slot that shows either a downloaded image or a looping streamed video for a campaign, and
 * reports impressions and clicks to ZensabexSystem. ZensabexWidgetsController first calls
 * Initialize and Hide. ZensabexSystem then assigns the campaign with SetWidget and calls
 * ShowStaticImage or PlayVideo, after which the controller calls Show. PlayVideo only prepares the
 * player; the prepareCompleted and errorReceived handlers hooked up in Initialize decide whether
 * the widget plays or hides. HasRequiredVisuals tracks whether the current content is actually
 * ready.
 */
namespace Zaltanix.Zensabex
{
    using System;
    using zaltanix.ui;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Video;
    using Zenject;

    public class ZensabexWidget : MonoBehaviour, IDisposable
    {
        #region FIELDS
        [SerializeField]
        private RawImage _image;

        [SerializeField]
        private VideoPlayer _videoPlayer;
        [SerializeField]
        private TextMeshProUGUI _videoName;

        public bool HasRequiredVisuals { get; private set; }
        public bool IsShowingVideo { get; private set; }
        /// <summary>
        /// Derived from IsShowingVideo, so a new or disposed widget counts as showing an image even
        /// if no texture was set.
        /// </summary>
        public bool IsShowingStaticImage => !IsShowingVideo;
        private string _campaignID;

        [SerializeField]
        private GameObject _videoObject;
        [SerializeField]
        private GameObject _rawObject;

        [Inject]
        private ZensabexSystem _zensabexSystem;

        [Inject]
        private MenuProvider _menuProvider;

        /// <summary>
        /// Tracks whether the video handlers are attached, so repeated Initialize calls don't hook
        /// them twice.
        /// </summary>
        private bool _isSubscribedToEvents;
        #endregion

        #region PUBLIC_API
        public void Initialize()
        {
            IsShowingVideo = false;
            HasRequiredVisuals = false;

            SubscribeToEvents();

            Debug.Log("#ZensaBex# Widget " + this.name + " initialized.");
        }

        /// <summary>
        /// Unsubscribes first, so repeated calls leave exactly one handler of each kind attached.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            _videoPlayer.prepareCompleted += OnVideoIsReady;
            _videoPlayer.errorReceived += OnErrorRecived;

            _isSubscribedToEvents = true;
        }

        private void UnSubscribeToEvents()
        {
            if (!_isSubscribedToEvents)
            {
                return;
            }

            _videoPlayer.prepareCompleted -= OnVideoIsReady;
            _videoPlayer.errorReceived -= OnErrorRecived;

            _isSubscribedToEvents = false;
        }

        /// <summary>
        /// Only clears the readiness flag; the event handlers stay attached, so a later PlayVideo
        /// still reaches OnVideoIsReady and OnErrorRecived.
        /// </summary>
        public void Dispose()
        {
            HasRequiredVisuals = false;

            Debug.Log("#ZensaBex# Widget " + this.name + " disposed.");
        }

        /// <summary>
        /// Each call reports an impression for the current campaign, even if the widget was already
        /// active.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            if (_zensabexSystem != null)
                _zensabexSystem.OnWidgetEnable(_campaignID);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Switches to the image object and marks the widget ready at once, because the texture is
        /// already loaded.
        /// </summary>
        public void ShowStaticImage(Texture2D texture)
        {
            Debug.Log("#ZensaBex# Showing image for ad widget.");
            _videoObject.SetActive(false);
            _rawObject.SetActive(true);
            _image.texture = texture;

            IsShowingVideo = false;
            HasRequiredVisuals = true;
        }

        /// <summary>
        /// Stops any previous clip and only prepares the new one; HasRequiredVisuals keeps its old
        /// value until OnVideoIsReady or OnErrorRecived runs.
        /// </summary>
        public void PlayVideo(string path, string gameName)
        {
            Debug.Log("#ZensaBex# Preparing video for ad widget, URL = " + path);
            _videoPlayer.Stop();
            IsShowingVideo = true;
            _videoObject.SetActive(true);
            _rawObject.SetActive(false);
            _videoName.text = gameName;

            _videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            _videoPlayer.source = VideoSource.Url;
            _videoPlayer.url = path;
            _videoPlayer.isLooping = true;
            _videoPlayer.Prepare();
        }

        public void ResumeVideo()
        {
            _videoPlayer.Play();
        }

        /// <summary>
        /// Playback starts here, as soon as preparation finishes, and the widget becomes ready at
        /// the same time.
        /// </summary>
        private void OnVideoIsReady(VideoPlayer player)
        {
            Debug.Log("#ZensaBex# Video is ready. Playing it!");
            HasRequiredVisuals = true;
            player.Play();
        }

        /// <summary>
        /// A failed load hides the whole widget, so a broken video doesn't leave an empty slot on
        /// screen.
        /// </summary>
        private void OnErrorRecived(VideoPlayer player, string errorMessage)
        {
            Debug.Log("#ZensaBex# Error loading video. Message => " + errorMessage);
            HasRequiredVisuals = false;
            Hide();
        }

        public void SetWidget(string campaign)
        {
            _campaignID = campaign;
        }

        /// <summary>
        /// Registers the click before opening the store page; LaunchMarketForGameID does nothing
        /// when the campaign has no data or no store link.
        /// </summary>
        public void OnWidgetClick()
        {
            if (_zensabexSystem != null)
            {
                _zensabexSystem.OnWidgetClick(_campaignID);

                _zensabexSystem.LaunchMarketForGameID(_campaignID);
            }
        }
        #endregion
    }
}
