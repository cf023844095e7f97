/*
 * Offers a reward for the newest VIP car in exchange for watching a video ad. Callers set the
 * displayed reward with RewardMoney or RewardGems. The watch button saves locally, records the
 * server time and starts the "VIP" video, and the video callback decides whether to claim the
 * car's reward. Closing without having watched empties the car and sends it out of the parking.
 * _hasWatchedVideo links the two paths.
 */
using Zaltanix.Frameworks.Assertion.Systems;
using zaltanix.PopUpModule;
using Zaltanix.IdleMarket.UI.Popups;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.Utils.Popups;
using Zaltanix.IdleMarket.VIP;
using zaltanix.video;
using TMPro;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Saves;
using zaltanix.coreserver.controllers;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class WatchVIPVideoPopup : MarketPopup
    {
        [Inject] protected VIPSystem VIPSystem { get; private set; }
        [Inject] protected VideoAdSystem VideoSystem { get; private set; }
        [Inject] protected UISystem UISystem { get; private set; }
        [Inject] protected IAssertionSystem Assert { get; private set; }
        [Inject] private SaveSystem _saveSystem = null;
        [Inject] protected ServerTimeController _serverTimeController = null;

        [Header("Money")]
        [SerializeField] private GameObject _moneyArea = null;
        [SerializeField] private TextMeshProUGUI _moneyLabel = null;

        [Header("Gems")]
        [SerializeField] private GameObject _gemsArea = null;
        [SerializeField] private TextMeshProUGUI _gemsLabel = null;

        [Header("Inputs")]
        [SerializeField] private MarketButton _watchVideoButton = null;

        private bool _hasWatchedVideo;
        /// <summary>
        /// Server timestamp taken when the video starts. OnVideoFinished compares it with the
        /// timestamp when the video ends.
        /// </summary>
        private int _videoStartTimestamp;

        protected override void InitializeInternal()
        {
            _hasWatchedVideo = false;
        }

        protected override void SubscribeToEventsInternal()
        {
            _watchVideoButton.onClick.AddListener(OnWatchVideoButtonClickedEvent);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _watchVideoButton.onClick.RemoveListener(OnWatchVideoButtonClickedEvent);
        }

        /// <summary>
        /// The multiplier is passed to VIPSystem to compute the money amount. The result is shown
        /// in short unit form, and only the money area is visible.
        /// </summary>
        public void RewardMoney(float multiplier)
        {
            _moneyArea.SetActive(true);
            _gemsArea.SetActive(false);
            var moneyReward = VIPSystem.CalculateMoneyReward(multiplier);
            _moneyLabel.text = moneyReward.ToShortUnitWithUnits();
        }

        public void RewardGems(int amount)
        {
            _moneyArea.SetActive(false);
            _gemsArea.SetActive(true);
            _gemsLabel.text = amount.ToString();
        }

        /// <summary>
        /// Once a video has counted as watched, closing leaves the car alone, because its reward
        /// has already been claimed.
        /// </summary>
        protected override void OnCloseButtonClickedInternal()
        {
            if (!_hasWatchedVideo)
            {
                MakeCarLeaveParking();
            }
        }

        private void MakeCarLeaveParking()
        {
            var controller = VIPSystem.FindCar(VIPSystem.NewestVIPCarId);
            // If no car matches NewestVIPCarId, the assertion reports it and the method returns
            // before touching the car.
            if (!Assert.IsNotEqual(controller, null, "VIP car not found when making it leave the parking not watching video.")) return;
            controller.RemovePeopleInside();
            controller.ExitParking();
        }

        private void OnWatchVideoButtonClickedEvent()
        {
            _saveSystem.LocalSave();
            _videoStartTimestamp = _serverTimeController.GetServerTimestamp();
            VideoSystem.ShowVideo("VIP", OnVideoFinished);
        }

        private void OnVideoFinished(bool success)
        {
            // A failed video within 15 timestamp units of its start gives no reward. For example,
            // with a start at 1000, a failure reported at 1010 closes the popup empty-handed (1015
            // > 1010), while one reported at 1020 still claims the reward. A success always claims
            // it.
            if (!success && _videoStartTimestamp + 15 > _serverTimeController.GetServerTimestamp())
            {
                _hasWatchedVideo = false;
                UISystem.Popups.HideCurrentPopup();
                return;
            }
            // The flag is set before hiding, so the close handler will not send the car away after
            // its reward was claimed.
            _hasWatchedVideo = true;
            VIPSystem.ClaimCarReward(VIPSystem.NewestVIPCarId);
            UISystem.Popups.HideCurrentPopup();
        }
    }
}
