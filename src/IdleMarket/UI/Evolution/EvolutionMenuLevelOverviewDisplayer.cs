/*
 * Displays one evolution level: its localized title and description, its large icon, its profit
 * multiplier, and which tag, bottom area and evolve button apply compared with the model's current
 * evolution. ShowInternal displays the current evolution, and EvolutionMenu calls ShowLevel for
 * any other level. The price button is refreshed whenever a level is shown and on every
 * server-time second event from the message bus. Evolve clicks are raised again through
 * OnEvolveButtonClicked.
 */
using zaltanix.messages;
using zaltanix.ui;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.Messaging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionMenuLevelOverviewDisplayer : DisplayerBase<MarketModel>
    {
        [SerializeField] private TextLocalize  _nameLabel;
        [SerializeField] private TextLocalize  _descriptionLabel;
        [SerializeField] private Image         _portrait;
        [SerializeField] private GameObject _oldTag;
        [SerializeField] private GameObject _currentTag;
        [SerializeField] private GameObject _nextTag;
        [SerializeField] private TextMeshProUGUI _profitMultiplier;
        [SerializeField] private MarketButton _evolveButton;
        [SerializeField] private ButtonPriceReactive _priceButton;

        [SerializeField] private GameObject _currentBottomArea;
        [SerializeField] private GameObject _oldBottomArea;

        [Inject] protected IAssetProvider  AssetProvider { get; private set; }
        [Inject] protected MarketSystem    MarketSystem  { get; private set; }

        [Inject] protected IMessageBus     MessageBus    { get; private set; }

        /// <summary>
        /// EvolutionMenu listens to this event rather than to the button itself, and
        /// OnEvolveButtonClickedEvent forwards each click to it.
        /// </summary>
        [HideInInspector] public Button.ButtonClickedEvent OnEvolveButtonClicked;

        protected override void ShowInternal(MarketModel element)
        {
            ShowLevel(element.evolution);
        }

        protected override void SubscribeToEventsInternal()
        {
            _evolveButton.onClick.AddListener(OnEvolveButtonClickedEvent);
            // This runs the once-a-second refresh, and it is removed with the same handler on
            // unsubscribe.
            MessageBus.Subscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }
        
        protected override void UnSubscribeToEventsInternal()
        {
            _evolveButton.onClick.RemoveListener(OnEvolveButtonClickedEvent);
            MessageBus.UnSubscribe<zaltanix.coreserver.controllers.ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        /// <summary>
        /// The event data is ignored; only the tick matters.
        /// </summary>
        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            Refresh();
        }

        public void ShowLevel(int level)
        {
            // Keys are built from the level number, so level 3 gives TITLE_3 and DESCRIPTION_3,
            // and Localize is called after each key is set.
            _nameLabel.key = CreateNameKey(level);
            _descriptionLabel.key = CreateDescriptionKey(level);
            _nameLabel.Localize();
            _descriptionLabel.Localize();
            
            // For level 3, the sprite name looks up evolution_icon_big_3.
            _portrait.sprite = AssetProvider.ProvideResourceByName<Sprite>(CreateIconName(level));
            var multiplier = MarketSystem.GetEvolutionMultiplier(level);
            // N0 drops the decimals and adds group separators for the current culture, so 1500
            // shows as x1,500 in an English culture.
            _profitMultiplier.text = $"x{multiplier:N0}";

            // Levels below the model's evolution count as past, equal counts as current, and above
            // counts as future.
            if (level < model.evolution)
            {
                _oldTag.SetActive(true);
                _currentTag.SetActive(false);
                _nextTag.SetActive(false);
                
                _oldBottomArea.SetActive(true);
                _currentBottomArea.SetActive(false);
                
                // Past and current levels never show the evolve button.
                _evolveButton.gameObject.SetActive(false);
            }
            else if (level == model.evolution)
            {
                _oldTag.SetActive(false);
                _currentTag.SetActive(true);
                _nextTag.SetActive(false);
                
                _oldBottomArea.SetActive(false);
                _currentBottomArea.SetActive(true);
                
                _evolveButton.gameObject.SetActive(false);
            }
            else if (level > model.evolution)
            {
                _oldTag.SetActive(false);
                _currentTag.SetActive(false);
                _nextTag.SetActive(true);

                _oldBottomArea.SetActive(false);
                _currentBottomArea.SetActive(false);
                
                // Only the level right after the current one gets the button. With evolution 2,
                // level 3 shows it and level 4 does not.
                var isNextLevel = level == model.evolution + 1;
                _evolveButton.gameObject.SetActive(isNextLevel);
                // The price is set for every future level, even when the button is hidden.
                _priceButton.requiredPrice = MarketSystem.GetEvolutionCost(level);
            }
            
            // This refresh applies the new required price at once instead of waiting for the next
            // second tick.
            Refresh();
        }

        public override void Refresh()
        {
            _priceButton.Refresh();
        }

        private string CreateNameKey(int evolutionLevel)
        {
            return $"TITLE_{evolutionLevel}";
        }
        
        private string CreateDescriptionKey(int evolutionLevel)
        {
            return $"DESCRIPTION_{evolutionLevel}";
        }

        private string CreateIconName(int evolutionLevel)
        {
            return $"evolution_icon_big_{evolutionLevel}";
        }

        private void OnEvolveButtonClickedEvent() => OnEvolveButtonClicked?.Invoke();
    }
}
