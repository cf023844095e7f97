/*
 * Drives one premium research card: SetResearch loads the static template and, when the player
 * owns it, the dynamic state holding the level. RefreshVisuals then picks the not-purchased,
 * in-progress or completed styling and fills labels, slider, price and icon. Clicking upgrade buys
 * either through the in-app store or through a server level-up call paid in game resource, chosen
 * by the template's is_in_app flag. Both purchase paths show a waiting popup first, hide it when
 * the answer arrives, then reload the models so the card follows the new state. SetResearch must
 * run before RefreshModels, RefreshVisuals or OnUpgradeButtonClick, which do nothing while no
 * template is loaded.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchWidget : MonoBehaviour
    {
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private Model.MarketGameStaticModel _marketGameStaticModel;
        [Inject(Id = "localplayer")] private Model.MarketGameDynamicModel _marketGameDynamicModel;
        [Inject] private DiContainer _zenject;
        [Inject] private zaltanix.inapp.InAppSystem _inAppSystem;
        [Inject] private zaltanix.coreserver.controllers.ServerTimeController _serverTimeController;
        [Inject] private IAnalyticsProvider _analyticsProvider;
        [Inject] private PremiumResearchController _researchController;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private zaltanix.inapp.NativeInAppSystem _nativeInAppSystem;
        [Inject] private UISystem _uiSystem;

        [SerializeField] private TextMeshProUGUI _levelLabel;
        [SerializeField] private Image _levelBackground;
        [SerializeField] private TextMeshProUGUI _levelValueLabel;
        [SerializeField] private TextMeshProUGUI _progressLabel;
        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _descLabel;
        [SerializeField] private Image _icon;
        [SerializeField] private Slider _slider;

        [SerializeField] private ParticleSystem _sliderParticle;
        [SerializeField] private ParticleSystem _completedParticle;

        [SerializeField] private ButtonPriceReactive _priceReactive;
        [SerializeField] private MarketButton _upgradeButton;
        [SerializeField] private TextMeshProUGUI _priceTitleLabel;
        [SerializeField] private TextMeshProUGUI _priceValueLabel;

        [SerializeField] private GameObject _inGameInfo;
        [SerializeField] private GameObject _inAppInfo;
        [SerializeField] private TextMeshProUGUI _priceValueInAppLabel;

        [SerializeField] private GameObject _completedObject;
        [SerializeField] private GameObject _inProgressObject;

        /// <summary>
        /// Template for the research, null until SetResearch finds one; RefreshModels,
        /// RefreshVisuals and OnUpgradeButtonClick return early while it is null.
        /// </summary>
        private PremiumResearchStaticModel _staticModel;
        /// <summary>
        /// Player's owned state for the research; null means it has not been bought, which the card
        /// shows as level 0 with the first price.
        /// </summary>
        private PremiumResearchDynamicModel _dynamicModel;

        /// <summary>
        /// Invoked without a null check after a successful in-game level-up, so SetPurchaseCallback
        /// must be called before that path can complete.
        /// </summary>
        private Action _onPurchaseCompleted;
        public void SetPurchaseCallback(Action callback)
        {
            _onPurchaseCompleted = callback;
        }

        /// <summary>
        /// An owned entry in the player's premium researches supplies its templateId for the static
        /// lookup; otherwise the id itself is used as the template id.
        /// </summary>
        public void SetResearch(string id)
        {
            if (_marketGameDynamicModel.premiumResearches.ContainsKey(id))
            {
                _dynamicModel = _marketGameDynamicModel.premiumResearches[id];
                SetStaticModel(_dynamicModel.templateId);
            }
            else
            {
                SetStaticModel(id);
            }
        }

        /// <summary>
        /// Reload Models from model system. Necessary when the server refreshed the research info.
        /// </summary>
        public void RefreshModels()
        {
            if (_staticModel == null) return;

            // Looks the dynamic entry up again by the loaded template's id, so the state held here
            // is replaced by the model's current one.
            SetResearch(_staticModel.id);
        }

        public void RefreshVisuals()
        {
            if (_staticModel == null) return;

            // "none" marks a research not tied to a shop; otherwise the whole card is hidden until
            // that shop is built, while the rest of the refresh still runs.
            if (_staticModel.shop != "none")
            {
                gameObject.SetActive(_marketSystem.IsShopBuilt(_staticModel.shop));
            }

            // Three states: no dynamic model means never bought, a level at or above max_level
            // means completed, anything else means in progress.
            if (_dynamicModel == null)
            {
                SetColorsAsNotPurchased();
                SetAsInProgress();
            }
            else
            {
                if (_dynamicModel.level >= _staticModel.max_level)
                {
                    SetAsCompleted();
                    SetColorsAsCompleted();
                }
                else
                {
                    SetAsInProgress();
                    SetColorsAsPurchased();
                }
            }
            // Texts, price and button colors are filled in every state, including completed.
            RefreshData();
        }

        public void OnUpgradeButtonClick()
        {
            if (_staticModel == null) return;

            Debug.Log("TRYING TO BUY id = " + _staticModel.id);

            // The same is_in_app flag also decides which price block SetPrice shows.
            if (_staticModel.is_in_app)
            {
                BuyInApp();
            }
            else
            {
                BuyInGame();
            }
        }

        private void BuyInGame()
        {
            if (_staticModel == null) return;

            // The call object comes from the container and is filled with the template id and the
            // current server time before it is sent.
            var callLevelUp = _zenject.Resolve<CallLevelUpPremium>();
            callLevelUp.templateId = _staticModel.id;
            callLevelUp.time = _serverTimeController.Time;

            int level = _dynamicModel != null ? _dynamicModel.level : 0;

            // Max level reached
            if (level == _staticModel.max_level)
            {
                return;
            }

            // Cost of the next level is read from the first price row at the current level, e.g.
            // level 2 uses prices[0][2]; it is captured before the call so analytics reports what
            // was spent.
            int resourceAmount = (int)_staticModel.prices[0][level];
            string resourceId = _marketGameStaticModel.GetPremiumResourceId();

            // Both the success and the error callback hide this waiting popup.
            _uiSystem.Popups.ShowWaitingServerResponsePopup();
            callLevelUp.Call(
                (callObject) =>
                {
                    _uiSystem.Popups.HideCurrentPopup();
                    // The controller refreshes first, then SetResearch reloads _dynamicModel, so
                    // the level checked below is the upgraded one.
                    _researchController.RefreshResearch(_staticModel.id);
                    SetResearch(_staticModel.id);
                    _onPurchaseCompleted();
                    _sliderParticle.Play();
                    // The completion particle plays only on the purchase whose new level equals
                    // max_level.
                    if (_dynamicModel.level == _staticModel.max_level)
                    {
                        _completedParticle.Play();
                    }
                    // Analytics: send the HARD event (resource event)
                    ResourceEvent e = new ResourceEvent(ResourceEvent.EType.EXPENDITURE, "EPIC_CARDS", _staticModel.id, resourceAmount, resourceId);
                    _analyticsProvider.SendEvent(e);
                },
                (callObject) =>
                {
                    _uiSystem.Popups.HideCurrentPopup();

                    // On failure only the popup is closed and the error code logged; models and
                    // visuals stay as they were.
                    Debug.LogError("ERROR LEVELING UP errorCode: " + callObject.errorCode);
                }
            );
        }

        private void BuyInApp()
        {
            if (_staticModel == null) return;

            _uiSystem.Popups.ShowWaitingServerResponsePopup();
            // The in-app entry is the one named by the template's in_app field, passed with the
            // "EPIC_CARDS" string; the result arrives in OnInAppPurchaseFinished.
            var call = _marketGameStaticModel.GetInApp(_staticModel.in_app);
            _inAppSystem.Purchase(call, "EPIC_CARDS", this.OnInAppPurchaseFinished);
        }

        private void OnInAppPurchaseFinished(zaltanix.coreserver.calls.inapp.CallInApp call)
        {
            // The waiting popup is hidden for every result before branching.
            _uiSystem.Popups.HideCurrentPopup();

            int res = call.result;
            // Only CHECKED and ERROR act; PURCHASED, USER_CANCEL and any other value end with just
            // the popup hidden.
            switch (res)
            {
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.CHECKED:
                    OnPurchaseSuccess();
                    break;
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.ERROR:
                    OnPurchaseError();
                    break;

                case zaltanix.coreserver.calls.inapp.CallInApp.eState.PURCHASED:
                case zaltanix.coreserver.calls.inapp.CallInApp.eState.USER_CANCEL:
                default:
                    break;
            }
        }

        private void OnPurchaseSuccess()
        {
            _uiSystem.Popups.HideCurrentPopup();
            // RefreshModels runs before RefreshVisuals so the card is drawn from the reloaded
            // dynamic model.
            RefreshModels();
            RefreshVisuals();
            _researchController.RefreshResearch(_staticModel.id);
        }

        private void OnPurchaseError()
        {
            // Two 0.1 s steps: close the current popup, then open the error popup; the "UI" id
            // groups this tween with the other UI tweens.
            Sequence s = DOTween.Sequence()
                .SetId("UI")
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    _uiSystem.Popups.HideCurrentPopup();
                })
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    _uiSystem.Popups.ShowErrorPopup();
                });
            s.Play();
        }

        private void SetStaticModel(string templateID)
        {
            // A missing template leaves _staticModel null, which is logged and makes the later
            // public calls return early.
            _staticModel = _marketGameStaticModel.GetResearch(templateID);
            if (_staticModel == null)
            {
                Debug.LogError("Static research doesn't exist: " + templateID);
                return;
            };
        }

        private void RefreshData()
        {
            if (_staticModel == null) return;

            if (_dynamicModel == null)
            {
                // An unowned research shows an empty bar, no progress text and level 0.
                _slider.value = 0;
                _progressLabel.text = "";
                _levelValueLabel.text = "0";
            }
            else
            {
                // Bar fraction is level over max_level, e.g. level 3 of 10 gives 0.3; the float
                // casts keep integer division from giving 0.
                _slider.value = (float)_dynamicModel.level / (float)_staticModel.max_level;

                _progressLabel.text = GetProgressValue();
                _levelValueLabel.text = _dynamicModel.level.ToString();
            };

            // SetPrice assigns requiredPrice before RefreshButtonColors reads
            // _priceReactive.interactable.
            SetPrice();
            RefreshButtonColors();

            string description;
            // The uppercased id is the title key in the "RESEARCHES" table, and the type name plus
            // "_DESC" is the description key.
            string textStr = _staticModel.id.ToUpper();
            _titleLabel.text = Language.Get(textStr, "RESEARCHES");
            description = _staticModel.type.ToString() + "_DESC";
            var desc = Language.Get(description, "RESEARCHES");
            string shopText = "";
            if (_staticModel.shop != "none")
            {
                shopText = Language.Get(_staticModel.shop, "SHOPS").ToLower();
            }

            // The localized description is formatted with the per-level value as argument 0 and
            // the lowercased shop name, or an empty string, as argument 1.
            _descLabel.text = string.Format(desc, GetDescriptionValue(), shopText);
            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_staticModel.icon);
        }

        private void SetPrice()
        {
            if (_staticModel == null) return;

            // Exactly one of the two price blocks is visible at a time.
            if (_staticModel.is_in_app)
            {
                _inGameInfo.SetActive(false);
                _inAppInfo.SetActive(true);
                SetInAppPrice();
            }
            else
            {
                _inGameInfo.SetActive(true);
                _inAppInfo.SetActive(false);
                SetInGamePrice();
            }
        }

        private void SetInGamePrice()
        {
            if (_dynamicModel == null)
            {
                // Not owned yet, so the first entry of the first price row applies.
                _priceReactive.requiredPrice = _staticModel.prices[0][0];
            }
            else
            {
                // The level is clamped to the last index so a completed research still shows a
                // price, e.g. five prices and level 5 give index 4.
                int index = Mathf.Clamp(_dynamicModel.level, 0, _staticModel.prices[0].Length - 1);
                _priceReactive.requiredPrice = _staticModel.prices[0][index];
            }
        }

        private void SetInAppPrice()
        {
            zaltanix.inapp.NativeInApp nativeInApp = null;
            string priceText;
            // The store's own entry wins when known; a priceValue of 0 shows the localized free
            // text instead of its price string.
            if (_nativeInAppSystem.nativeInApps.TryGetValue(_staticModel.in_app, out nativeInApp))
            {
                if (nativeInApp.priceValue == 0)
                {
                    priceText = Language.Get("UI_SHOP_FREE", "UI");
                }
                else
                {
                    priceText = nativeInApp.price;
                }
            }
            else
            {
                // Without a store entry the static pseudoprice is shown as a plain number, and a
                // missing model or a pseudoprice of 0 shows the free text.
                var inAppStaticModel = _marketGameStaticModel.GetInApp(_staticModel.in_app);
                if (inAppStaticModel == null || inAppStaticModel.pseudoprice == 0)
                {
                    priceText = Language.Get("UI_SHOP_FREE", "UI");
                }
                else
                {
                    priceText = inAppStaticModel.pseudoprice.ToString();
                }
            }

            _priceValueInAppLabel.text = priceText;
        }

        /// <summary>
        /// The completed and in-progress objects are always set opposite to each other.
        /// </summary>
        private void SetAsCompleted()
        {
            _completedObject.SetActive(true);
            _inProgressObject.SetActive(false);
        }

        private void SetAsInProgress()
        {
            _completedObject.SetActive(false);
            _inProgressObject.SetActive(true);
        }

        private void SetColorsAsNotPurchased()
        {
            // Every label turns grey and the level tab gets the black gradient.
            var textColor = _colorLibrary.GetAssociatedColor("researchGreyLabel");
            _levelLabel.color = textColor;
            _levelValueLabel.color = textColor;
            _titleLabel.color = textColor;
            _levelBackground.sprite = _assetProvider.ProvideResourceByName<Sprite>("tab_gradient_black");
            _progressLabel.color = textColor;
            _titleLabel.color = textColor;
            _descLabel.color = textColor;
            _levelValueLabel.color = textColor;
        }

        private void SetColorsAsPurchased()
        {
            // Owned but unfinished: gold level label, progress and title, grey description, brown
            // level value and the gold gradient tab.
            var greenLabel = _colorLibrary.GetAssociatedColor("researchGoldLabel");
            var textColor = _colorLibrary.GetAssociatedColor("researchGreyLabel");

            _levelLabel.color = greenLabel;
            _levelBackground.sprite = _assetProvider.ProvideResourceByName<Sprite>("tab_gradient_gold");
            var levelValueColor = _colorLibrary.GetAssociatedColor("researchBrownLabel");
            _progressLabel.color = greenLabel;
            _titleLabel.color = greenLabel;
            _descLabel.color = textColor;
            _levelValueLabel.color = levelValueColor;
        }

        private void RefreshButtonColors()
        {
            var lightBrownColor = _colorLibrary.GetAssociatedColor("researchLightBrownLabel");
            var brownColor = _colorLibrary.GetAssociatedColor("researchBrownLabel");
            // Affordable prices use the two brown shades; otherwise both price labels are white.
            bool priceReached = _priceReactive.interactable;

            if (priceReached)
            {
                _priceTitleLabel.color = brownColor;
                _priceValueLabel.color = lightBrownColor;

            }
            else
            {
                _priceTitleLabel.color = Color.white;
                _priceValueLabel.color = Color.white;
            }
        }

        private void SetColorsAsCompleted()
        {
            // Completed shares the gold tab and gold level label with the purchased style but
            // draws the other labels in the brown color.
            var whiteColor = _colorLibrary.GetAssociatedColor("researchGoldLabel");
            var textColor = _colorLibrary.GetAssociatedColor("researchGreyLabel");

            _levelLabel.color = whiteColor;
            _levelBackground.sprite = _assetProvider.ProvideResourceByName<Sprite>("tab_gradient_gold");


            var darkGreenColor = _colorLibrary.GetAssociatedColor("researchBrownLabel");

            _progressLabel.color = darkGreenColor;
            _titleLabel.color = darkGreenColor;
            _descLabel.color = darkGreenColor;

            _levelValueLabel.color = darkGreenColor;
        }

        /// <summary>
        /// Returns a number to fill in the description string
        /// </summary>
        /// <returns></returns>
        private string GetDescriptionValue()
        {
            // MAX_VIDEO_POWER_UP shows bonus_per_level divided by 60 and floored, e.g. 300 gives
            // "5"; the listed multiplier types show it times 100, e.g. 0.25 gives "25"; any other
            // type logs an error and yields an empty string.
            switch (_staticModel.type)
            {
                case PremiumResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP:
                    return Mathf.Floor(_staticModel.bonus_per_level / 60).ToString();
                case PremiumResearchStaticModel.eResearchType.CLIENTS_SPEED:
                case PremiumResearchStaticModel.eResearchType.SHOP_SPEED_MULT:
                case PremiumResearchStaticModel.eResearchType.CASHIER_SPEED_MULT:
                case PremiumResearchStaticModel.eResearchType.FAMILY_MULT:
                case PremiumResearchStaticModel.eResearchType.SALARY_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.CASHIER_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.EVOLUTION_MULT:
                case PremiumResearchStaticModel.eResearchType.SHOP_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.VIP_REWARD_BONUS_MULT:
                case PremiumResearchStaticModel.eResearchType.GENERAL_MANAGER:
                case PremiumResearchStaticModel.eResearchType.QUALITY_SEAL:
                case PremiumResearchStaticModel.eResearchType.MONEY_VAN_MULT:
                    return (_staticModel.bonus_per_level * 100f).ToString();
                default:
                    Debug.LogError("GetDescriptionValue not defined for the type " + _staticModel.type);
                    return "";
            }
        }

        private string GetProgressValue()
        {
            // Total bonus is level times bonus_per_level; this runs only from RefreshData's branch
            // where _dynamicModel is set.
            float bonus = _dynamicModel.level * _staticModel.bonus_per_level;
            switch (_staticModel.type)
            {
                case PremiumResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP:
                    // The floored total is formatted with ToShortReadableTime.
                    return "+" + IntExtensions.ToShortReadableTime((int)Math.Floor(bonus));
                case PremiumResearchStaticModel.eResearchType.CLIENTS_SPEED:
                case PremiumResearchStaticModel.eResearchType.SHOP_SPEED_MULT:
                case PremiumResearchStaticModel.eResearchType.CASHIER_SPEED_MULT:
                case PremiumResearchStaticModel.eResearchType.FAMILY_MULT:
                case PremiumResearchStaticModel.eResearchType.SALARY_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.CASHIER_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.EVOLUTION_MULT:
                case PremiumResearchStaticModel.eResearchType.SHOP_COST_MULT:
                case PremiumResearchStaticModel.eResearchType.VIP_REWARD_BONUS_MULT:
                case PremiumResearchStaticModel.eResearchType.GENERAL_MANAGER:
                case PremiumResearchStaticModel.eResearchType.QUALITY_SEAL:
                case PremiumResearchStaticModel.eResearchType.MONEY_VAN_MULT:
                    // Percent types round the total times 100, e.g. level 3 with 0.25 per level
                    // gives 75 and "+75%".
                    return "+" + (Mathf.RoundToInt(bonus * 100)).ToDotSeparated("N0") + "%";
                default:
                    Debug.LogError("GetProgressValue not defined for the type " + _staticModel.type);
                    return "";
            }
        }
    }
}
