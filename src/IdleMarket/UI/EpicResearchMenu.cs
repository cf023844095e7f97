/*
 * GetFocus builds the cards lazily: InitializeInternal hides the template found under the
 * container once, then each focus adds a card for any research id not yet in the dictionary and
 * redraws all of them. Cards are keyed by research id and kept across focus changes, so focusing
 * again creates no duplicates. Each card's purchase callback points back at RefreshCards, so
 * buying on one card redraws its siblings as well.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The epic (premium) research cards: one EpicResearchWidget per research of the static data,
    /// cloned from the one placed under the container. Each card's upgrade button calls the
    /// widget, and after any purchase every card is redrawn.
    /// </summary>
    public class EpicResearchMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;
        [SerializeField] private Transform _cardsContainer = null;

        [Inject] private MarketGameStaticModel _gameStaticModel;
        [Inject] private DiContainer _container;

        private EpicResearchWidget _cardTemplate;
        private readonly Dictionary<string, EpicResearchWidget> _cards = new Dictionary<string, EpicResearchWidget>();

        protected override void InitializeInternal()
        {
            if (_cardTemplate == null)
            {
                // The null check makes this lookup run only once, and passing true finds the
                // template even while it is inactive.
                _cardTemplate = _cardsContainer.GetComponentInChildren<EpicResearchWidget>(true);
                _cardTemplate.gameObject.SetActive(false);
            }
        }

        public override void GetFocus()
        {
            base.GetFocus();

            foreach (var researchId in _gameStaticModel.GetResearchesTemplateIds())
            {
                // Only missing ids get a new card; existing cards are reused, and cards whose id
                // is no longer listed are not removed.
                if (!_cards.ContainsKey(researchId))
                    _cards.Add(researchId, CreateCard(researchId));
            }

            RefreshCards();
        }

        private void RefreshCards()
        {
            foreach (var card in _cards.Values)
            {
                card.RefreshModels();
                card.RefreshVisuals();
            }
        }

        private EpicResearchWidget CreateCard(string researchId)
        {
            var card = Instantiate(_cardTemplate, _cardsContainer);
            card.name = researchId;
            // The clone starts inactive like the template, so injection fills its fields before
            // activation lets its Unity callbacks run.
            _container.InjectGameObject(card.gameObject);
            card.gameObject.SetActive(true);

            card.SetResearch(researchId);
            card.SetPurchaseCallback(RefreshCards);

            // The template's upgrade button was wired in the editor; each clone is wired here.
            var upgradeButton = card.GetComponentInChildren<MarketButton>(true);
            // Naming the button after the research id tells the clones' buttons apart in the
            // hierarchy.
            upgradeButton.name = "Upgrade_" + researchId;
            upgradeButton.onClick.AddListener(card.OnUpgradeButtonClick);
            return card;
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new[] { _bodyArea }, duration);

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new[] { _bodyArea }, duration);
    }
}
