/*
 * Shows the player's current quest and lets a completed quest be claimed. The display covers the
 * title, a description with a formatted target, progress text and slider, the reward amount and
 * icons. Each time the menu gets focus, it asks QuestController to update progress, fetches the
 * current quest and redraws; if there is no current quest, the menu hides itself. Claiming shows
 * the waiting popup and calls the controller's Claim. On success it closes that popup, plays the
 * effect for the first reward entry, reloads the quest and hides the menu; on failure it closes
 * the popup and logs an error.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;
using Image = UnityEngine.UI.Image;

namespace Zaltanix.IdleMarket.UI
{
    public class QuestsMenu : MarketMenu
    {
        [SerializeField]
        private CanvasGroup _header;
        [SerializeField]
        private CanvasGroup _content;
        [SerializeField]
        private MarketButton _claimButton;
        
        [SerializeField]
        private TextMeshProUGUI _questTitle;
        [SerializeField]
        private TextMeshProUGUI _questDesc;
        [SerializeField]
        private TextMeshProUGUI _questProgressLabel;
        [SerializeField]
        private TextMeshProUGUI _questRewardLabel;
        
        [SerializeField]
        private Image _questCompletedIcon;
        [SerializeField]
        private Image _questRewardIcon;
        [SerializeField]
        private Slider _progressSlider;

        /// <summary>
        /// Quest displayed in menu
        /// </summary>
        private Quest _questModel;
        
        /// <summary>
        /// Group of quests the this menu is dealing with
        /// </summary>
        private QuestGroup _questGroup;
        
        /// <summary>
        /// Key used to look up the quest group in QuestsGroupsWarehouse on every RefreshData.
        /// </summary>
        const string QUEST_GROUP = "DEFAULT_QUEST";

        [Inject]
        private IAssetProvider _assetProvider;
        [Inject]
        private QuestController _questController;
        [Inject]
        private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject]
        private MarketSystem _marketSystem;

        public override void GetFocus()
        {
            base.GetFocus();
            RefreshData();
        }

        /// <summary>
        /// Update and fetch new quest data, and refresh visuals
        /// </summary>
        public void RefreshData()
        {
            // Progress is updated before the model is read, so the completion state and progress
            // values used by RefreshVisuals are current.
            _questController.UpdateQuestProgress();
            _questModel = _questController.GetCurrentQuestModel();
            _questGroup = _questsGroupsWarehouse.Find(QUEST_GROUP);
            RefreshVisuals();
        }
        
        /// <summary>
        /// Update displayed quest, given quest Data must be updated
        /// </summary>
        public void RefreshVisuals()
        {
            if (_questModel == null)
            {
                // With no current quest there is nothing to draw, so the menu closes instead.
                UiSystem.HideCurrentMenu();
                return;
            }

            bool isQuestCompleted = _questController.IsCurrentQuestCompleted();

            // The claim button becomes interactable only once the controller reports the current
            // quest completed; OnClaimButtonClick itself only checks for a null quest.
            _claimButton.interactable = isQuestCompleted;
            string questIcon = isQuestCompleted ? "icon_quest_completed" : "icon_quest_progress";
            _questCompletedIcon.sprite =
                _assetProvider.ProvideResourceByName<Sprite>(questIcon, false, CleanType.NO_CLEAN);

            // Only the first reward entry decides the icon, and any id other than "gems" gets the
            // money icon.
            string rewardIcon = _questModel.GetResourceRewardId(0) == "gems" ? "icon_gem" : "icon_money";
            _questRewardIcon.sprite =
                _assetProvider.ProvideResourceByName<Sprite>(rewardIcon, false, CleanType.NO_CLEAN);
   
            _questTitle.text = Language.Get(_questModel.Template.id, "QUEST");
            
            double questObjetiveAmount = _questModel.GetTargetValueDouble(0);
            
            
            
            // Targets under one million use the no-decimal short form, and larger ones use
            // ToShortUnit. Both return the unit separately; it is joined to the number with a
            // space and placed in the {0} slot of the localized description.
            string questTargetString =
                (questObjetiveAmount < 1e6) ? 
                    questObjetiveAmount.ToShortNoDecimalsUnit(out string questObjetiveUnit) :
                    questObjetiveAmount.ToShortUnit(out questObjetiveUnit);
            string questDescriptionFormat = Language.Get(_questModel.Template.description, "QUEST");
            string questDescription = string.Format(questDescriptionFormat, questTargetString + " " + questObjetiveUnit);
            
            _questDesc.text = questDescription;
            _questProgressLabel.text = _questModel.GetVisualProgress(0);

            // Amount of the first reward entry, formatted with "N0" (no decimals) and dot
            // separators.
            _questRewardLabel.text = _questModel.GetResourceRewardAmount(0).ToDotSeparated("N0");
            _progressSlider.value = _questModel.GetProgress(0);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.HideMenu(_header, new[] {_content}, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.ShowMenu(_header, new[] {_content}, duration);
        }

        protected override void SubscribeToEventsInternal()
        {
            _claimButton.onClick.AddListener(OnClaimButtonClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _claimButton.onClick.RemoveListener(OnClaimButtonClick);
        }
        
        /// <summary>
        /// Public, and also subscribed to the claim button. The waiting popup is shown before the
        /// server call, and each callback closes it again through HideCurrentPopup.
        /// </summary>
        public void OnClaimButtonClick()
        {
            if (_questModel == null) return;
            UiSystem.Popups.ShowWaitingServerResponsePopup();
            _questController.Claim(OnClaimedOk, OnClaimedFail);
        }

        private void OnClaimedOk(zaltanix.coreserver.calls.quests.CallQuestsClaim call)
        {
            UiSystem.Popups.HideCurrentPopup();
            UiSystem.GetMainMenu().RefreshNewQuestButton();
            
            QuestStaticModel questStaticModel = _questModel.Template;
            // Only the first reward entry is applied. The flying money adds the gold when it lands;
            // the gems amount only goes to the animation.
            if (questStaticModel.reward_resource.Length > 0)
            {
                string resourceId = questStaticModel.reward_resource[0];
                if (resourceId == "gems")
                {
                    // reward_amount is read at the same index as reward_resource, so the two
                    // arrays must line up entry by entry.
                    int amount = questStaticModel.reward_amount[0];
                    UiSystem.Effects.ShowGemsExplosion();
                    UiSystem.Effects.AddGemsAnimated(amount, Vector2.zero);
                }
                else if (resourceId == "gold")
                {
                    double amount = questStaticModel.reward_amount[0];
                    UiSystem.Effects.ShowMoneyExplosion();
                    UiSystem.Effects.AddMoneyAnimated(amount, Vector2.zero);
                }
            }
            
            // The model is only re-read here; unlike RefreshData, UpdateQuestProgress is not
            // called. If no next quest exists, RefreshVisuals already hides the menu, and the menu
            // is hidden afterwards in any case.
            _questModel = _questController.GetCurrentQuestModel();
            RefreshVisuals();
            UiSystem.HideCurrentMenu();
        }

        private void OnClaimedFail(zaltanix.coreserver.calls.quests.CallQuestsClaim call)
        {
            UiSystem.Popups.HideCurrentPopup();
            Debug.LogError("Error claiming quest reward");
        }
    }
}
