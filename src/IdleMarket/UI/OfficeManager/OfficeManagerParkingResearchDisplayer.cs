/*
 * Fills the parking research row from a GeneratorModel and picks its layout from the model's
 * level. Above zero it shows the taller row with level, progress slider, bonus icon and production
 * text, and the upgrade button is usable. At zero it shows the shorter row with the
 * missing-building text and a non-interactable button. Both paths end in Refresh. The upgrade
 * click levels PARKING up through the market system and redraws from the stored model.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerParkingResearchDisplayer : OfficeManagerResearchDisplayer
    {
        protected override void ShowInternal(GeneratorModel element)
        {
            var generatorLayout = GetComponent<LayoutElement>();
            // Level 0 means the building is not owned yet. Any positive level counts as unlocked.
            if (element.level > 0)
            {
                generatorLayout.preferredHeight = _unlockedlSize;
                _levelArea.SetActive(true);
                _levelLabel.text = element.level.ToString();

                _titleLabel.key = element.ResearchNameKey;
                _descriptionLabel.key = element.ResearchDescriptionKey;
                _titleLabel.Localize();
                _descriptionLabel.Localize();

                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName, false);
                // The price label gets the next level-up price in both branches, so locked rows
                // still show a cost.
                _priceLabel.requiredPrice = element.GetLevelUpPrice();

                _progressSlider.gameObject.SetActive(true);
                _progressSlider.value = element.LevelProgress;

                _bonusIcon.gameObject.SetActive(true);
                
                // If no sprite is found under the bonus icon name, the icon is hidden rather than
                // left showing a stale or empty image.
                Sprite bonusIcon = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchBonusIconName, false);
                if (bonusIcon != null)
                {
                    _bonusIcon.gameObject.SetActive(true);
                    _bonusIcon.sprite = bonusIcon;
                }
                else
                    _bonusIcon.gameObject.SetActive(false);

                _bonusValue.gameObject.SetActive(true);
                // The localized format comes from the "RESEARCHES" table under _bonusFormatKey.
                // Its {0} placeholder receives the current production value.
                var generatorModelString = Language.Get(_bonusFormatKey, "RESEARCHES");
                _bonusValue.text = string.Format(generatorModelString, element.GetCurrentProduction());

                _upgradeButton.interactable = true;

                // When CanLevelUp is false, the row switches to the max-reached presentation
                // instead of the upgrade button and normal price.
                if (element.CanLevelUp)
                {
                    ShowUpgradeButton();
                    _priceLabel.ShowAsNormal();
                }
                else
                {
                    ShowAsMaxReached();
                }

                var titleText = _titleLabel.GetComponent<TextMeshProUGUI>();
                var descriptionText = _descriptionLabel.GetComponent<TextMeshProUGUI>();

                titleText.color = _titleUnlockedColor;
                descriptionText.color = _descriptionUnlockedColor;
            }
            else
            {
                // The locked row still shows the upgrade button, but it is made non-interactable
                // further down, so it cannot be pressed.
                ShowUpgradeButton();
                _levelArea.SetActive(false);
                generatorLayout.preferredHeight = _lockedSize;

                _progressSlider.gameObject.SetActive(false);

                _bonusIcon.gameObject.SetActive(false);
                _bonusValue.gameObject.SetActive(false);

                _titleLabel.key = element.ResearchNameKey;
                _titleLabel.Localize();

                _descriptionLabel.key = element.ResearchMissingBuildingKey;
                _descriptionLabel.Localize();

                _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ResearchIconName, false);
                _priceLabel.requiredPrice = element.GetLevelUpPrice();

                _upgradeButton.interactable = false;

                var titleText = _titleLabel.GetComponent<TextMeshProUGUI>();
                var descriptionText = _descriptionLabel.GetComponent<TextMeshProUGUI>();

                titleText.color = _titleLockedColor;
                descriptionText.color = _descriptionLockedColor;
            }

            // Refresh runs after either layout has been applied, so per-tick state is drawn on top
            // of the chosen layout.
            Refresh();
        }

        protected override void OnUpgradeButtonClicked()
        {
            // The generator is addressed by the fixed id "PARKING". Show(model) then redraws the
            // level, price and slider against the model after the level-up.
            MarketSystem.LevelUpGenerator("PARKING", true);
            Show(model);
        }
    }
}
