/*
 * Draws one research row for a generator model and turns a click on its button into a research
 * level-up. ShowInternal picks between an unlocked layout and a locked one from the generator's
 * building level. The unlocked layout shows the research level, progress, bonus and price. The
 * locked layout shrinks the row, hides the progress and bonus widgets, shows the missing-building
 * text and disables the button. A click calls MarketSystem.LevelUpResearch, redraws the row from
 * the same model and then raises OnPurchased.
 */
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Data;
using Zaltanix.Core.Game.RegionsSystem;
using Zaltanix.Core.Game.ScreenSystem;
using Zaltanix.Core.Game.WindowsSystem;
using Zaltanix.IdleMarket.Controllers.Buildings;
using Zaltanix.IdleMarket.EventsSystem.EventModels;
using Zaltanix.IdleMarket.EventsSystem.EventSystems;
using Zaltanix.IdleMarket.Feedback;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Sounds;
using Zaltanix.IdleMarket.Sounds.SoundsKeys;
using Zaltanix.IdleMarket.Systems.Config;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Cards;
using Zaltanix.IdleMarket.UI.Sliders;
using Zaltanix.IdleMarket.UI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerResearchDisplayer : DisplayerBase<GeneratorModel>
    {
        #region Parameters

        /// <summary>
        /// Key looked up in the "RESEARCHES" language table; the text it returns is used as a
        /// string.Format pattern whose {0} receives the model's CurrentResearchLevelBonus.
        /// </summary>
        [Header("Parameters")]
        [SerializeField] protected string _bonusFormatKey = "GENERIC_BONUS_FORMAT";

        #endregion


        #region Widget Paths

        [SerializeField] protected GameObject _levelArea;
        [SerializeField] protected TextMeshProUGUI _levelLabel;
        [SerializeField] protected TextLocalize _titleLabel;
        [SerializeField] protected TextLocalize _descriptionLabel;
        [SerializeField] protected Image _icon;
        [SerializeField] protected MarketButton _upgradeButton;
        [SerializeField] protected ButtonPriceReactive _priceLabel;
        [SerializeField] protected MarketSlider _progressSlider;
        
        [SerializeField] protected Image _bonusIcon;
        [SerializeField] protected TextMeshProUGUI _bonusValue;

        /// <summary>
        /// Heights written to the row's LayoutElement.preferredHeight, so a locked row can take
        /// less space in the parent layout than an unlocked one.
        /// </summary>
        [SerializeField] protected float _unlockedlSize;
        [SerializeField] protected float _lockedSize;
        
        /// <summary>
        /// Colors go to the TextMeshProUGUI components that sit on the same objects as the two
        /// TextLocalize labels, not to the TextLocalize components themselves.
        /// </summary>
        [SerializeField] protected Color _titleUnlockedColor;
        [SerializeField] protected Color _titleLockedColor;
        [SerializeField] protected Color _descriptionUnlockedColor;
        [SerializeField] protected Color _descriptionLockedColor;

        #endregion
        
        
        #region Behaviors

        /// <summary>
        /// Raised only from OnUpgradeButtonClicked, after the level-up call and the redraw, so
        /// listeners see the row already updated.
        /// </summary>
        public UnityEvent OnPurchased;
        
        #endregion
        

        [Inject] protected IAssetProvider AssetProvider
        {
            get;
            private set;
        }

        [Inject] protected MarketSystem MarketSystem
        {
            get;
            private set;
        }


        /// <summary>
        /// Both branches set every widget they rely on, so a reused row ends up correct whether it
        /// was locked or unlocked before.
        /// </summary>
        protected override void ShowInternal(GeneratorModel element)
        {
            // A null model hides the whole row and skips the final Refresh.
            if (element == null)
            {
                gameObject.SetActive(false);
                return;
            }
            
            gameObject.SetActive(true);
            // GetComponent returns null when this GameObject has no LayoutElement, and both
            // branches then throw when they set preferredHeight.
            var layoutElement = GetComponent<LayoutElement>();

            // Unlocking depends on the generator's own level, while the label below shows
            // researchLevel; a building at level 0 always gets the locked layout, whatever its
            // research state.
            if (element.level > 0)
            {
                layoutElement.preferredHeight = _unlockedlSize;
                _levelArea.SetActive(true);
                _levelLabel.text = element.researchLevel.ToString();
                
                _titleLabel.key = element.ResearchNameKey;
                _descriptionLabel.key= element.ResearchDescriptionKey;
                
                _titleLabel.Localize();
                _descriptionLabel.Localize();

                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName);
            
                _progressSlider.gameObject.SetActive(true);
                _progressSlider.value = element.ResearchLevelsProgress;

                _bonusIcon.gameObject.SetActive(true);
                // If the icon name resolves to no sprite, the bonus icon is hidden instead of
                // being left showing an empty Image.
                var bonusIconSprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchBonusIconName);
                if (bonusIconSprite != null)
                {
                    _bonusIcon.gameObject.SetActive(true);
                    _bonusIcon.sprite = bonusIconSprite;
                }
                else
                {
                    _bonusIcon.gameObject.SetActive(false);
                }

                _bonusValue.gameObject.SetActive(true);
                var bonusTextFormat = Language.Get(_bonusFormatKey, "RESEARCHES");
                _bonusValue.text = string.Format(bonusTextFormat, element.CurrentResearchLevelBonus);
                
                _upgradeButton.interactable = true;
                // When research can level up, the price label is reset to normal and given the
                // next cost; otherwise it switches to its max-reached look, and the button stays
                // interactable in both cases.
                if (element.CanLevelUpResearch)
                {
                    ShowUpgradeButton();
                    _priceLabel.ShowAsNormal();
                    _priceLabel.requiredPrice = element.NextLevelResearchCost;
                }
                else
                {
                    ShowAsMaxReached();
                }

                TextMeshProUGUI titleLabel = _titleLabel.GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI descriptionLabel = _descriptionLabel.GetComponent<TextMeshProUGUI>();
                titleLabel.color = _titleUnlockedColor;
                descriptionLabel.color = _descriptionUnlockedColor;
            }
            else
            {
                // Locked layout: the level, progress and bonus widgets are hidden, and the
                // description shows the missing-building key instead of the research description.
                ShowUpgradeButton();
                _levelArea.SetActive(false);
                layoutElement.preferredHeight = _lockedSize;
                _progressSlider.gameObject.SetActive(false);
                _bonusIcon.gameObject.SetActive(false);
                _bonusValue.gameObject.SetActive(false);

                _titleLabel.key = element.ResearchNameKey;
                _titleLabel.Localize();
                
                _descriptionLabel.key = element.ResearchMissingBuildingKey;
                _descriptionLabel.Localize();
                
                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName);
                
                // The next cost is still assigned, so the price label holds the research cost
                // while the button is disabled.
                _priceLabel.requiredPrice = element.NextLevelResearchCost;
                _upgradeButton.interactable = false;
                
                TextMeshProUGUI titleLabel = _titleLabel.GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI descriptionLabel = _descriptionLabel.GetComponent<TextMeshProUGUI>();
                titleLabel.color = _titleLockedColor;
                descriptionLabel.color = _descriptionLockedColor;
            }
            
            // Runs after either branch, so the price label is refreshed only for unlocked rows
            // (see Refresh).
            Refresh();
        }

        protected void ShowUpgradeButton()
        {
            _priceLabel.ShowAsNormal();
        }

        protected void ShowAsMaxReached()
        {
            _priceLabel.ShowAsMaxReached();
        }


        /// <summary>
        /// Returns at once while no model is set; the price label is refreshed only when the
        /// building level is above zero, which matches the layout that ShowInternal chose.
        /// </summary>
        public override void Refresh()
        {
            if (model == null)
            {
                return;
            }
            
            if (model.level > 0)
            {
                _priceLabel.Refresh();
            }
        }

        /// <summary>
        /// Adds the click handler here and removes the same delegate in
        /// UnSubscribeToEventsInternal; calls must come in pairs, or repeated subscribing stacks
        /// handlers and one click levels up research more than once.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            _upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _upgradeButton.onClick.RemoveListener(OnUpgradeButtonClicked);
        }

        protected virtual void OnUpgradeButtonClicked()
        {
            // Show(model) runs after the level-up call, so the labels, slider and price are
            // rebuilt from the model's new values before OnPurchased fires.
            MarketSystem.LevelUpResearch(model.id);
            Show(model);
            OnPurchased.Invoke();
        }
    }
}
