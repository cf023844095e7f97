/*
 * Pages through evolution levels. Opening the menu picks a starting level from the player's money
 * and current evolution, and the arrow buttons then move that level one step at a time while the
 * overview panel animates. CurrentIndex is the state shared by the overview displayer, the levels
 * list and the arrow buttons. _isPaginating rejects arrow clicks until a paging sequence has
 * finished. Clicks on the overview's evolve button are passed on to MarketSystem.BuyEvolution.
 */
using Zaltanix.Core.Utility.Management;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.UIManagement;
using Zaltanix.IdleMarket.UI.Widgets;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private EvolutionMenuLevelOverviewDisplayer _levelOverviewDisplayer;
        [SerializeField] private EvolutionLevelsListDisplayer _levelsListDisplayer;

        [SerializeField] private CanvasGroup _pagniatorArea;
        [SerializeField] private MarketButton _leftArrowButton;
        [SerializeField] private MarketButton _rightArrowButton;

        [Inject] protected MarketSystem MarketSystem { get; private set; }
        public int CurrentIndex { get; private set; }
        /// <summary>
        /// This is true from an arrow click until the end of that click's paging sequence, and any
        /// click in that window is ignored.
        /// </summary>
        private bool _isPaginating;

        protected override void InitializeInternal()
        {
            _levelOverviewDisplayer.Initialize();
            _levelsListDisplayer.Initialize();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            var canvasGroup1 = _levelOverviewDisplayer.GetComponent<CanvasGroup>();
            var canvasGroup2 = _levelsListDisplayer.GetComponent<CanvasGroup>();
            var model = MarketSystem.GetModel();
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            // The model is fetched when showing starts, but the starting level is chosen inside
            // this callback, when the sequence plays.
            sequence.AppendCallback(() =>
            {
                // The menu opens on the next level only when money is strictly greater than its
                // cost. For example, with evolution 2 and a next cost of 500, money of 600 gives
                // index 3, while money of exactly 500 gives index 2.
                if (model.money > MarketSystem.GetEvolutionCost(model.evolution + 1))
                {
                    CurrentIndex = model.evolution + 1;
                }
                else
                {
                    CurrentIndex = model.evolution;
                }

                // The clamp keeps the index within 0..MaxEvolutionLevel, for example when the
                // current evolution is already the maximum and the next level was chosen.
                CurrentIndex = Mathf.Clamp(CurrentIndex, 0, MarketSystem.MaxEvolutionLevel);
                _levelOverviewDisplayer.Show(model);
                _levelOverviewDisplayer.ShowLevel(CurrentIndex);

                _levelsListDisplayer.Show(model);
                // The old highlight is cleared before the new one is selected, and both run over
                // 0.4 seconds.
                _levelsListDisplayer.DeselectCurrent(0.4f);
                _levelsListDisplayer.Select(CurrentIndex, 0.4f);

                RefreshPaginationArrows();
            });
            // The returned sequence fades in the header and the three content groups, including
            // the pagination area.
            return UIAnimations.ShowMenu(_headerArea, 
                new CanvasGroup[]
                {
                    canvasGroup1,
                    canvasGroup2,
                    _pagniatorArea
                },
                duration);
        }

        /// <summary>
        /// Hiding resets no state; CurrentIndex is chosen again on the next show.
        /// </summary>
        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            var canvasGroup1 = _levelOverviewDisplayer.GetComponent<CanvasGroup>();
            var canvasGroup2 = _levelsListDisplayer.GetComponent<CanvasGroup>();

            return UIAnimations.HideMenu(_headerArea,
                new CanvasGroup[]
                {
                    canvasGroup1,
                    canvasGroup2,
                    _pagniatorArea
                },
                duration);
        }

        /// <summary>
        /// Each listener added here is removed with the same method in UnSubscribeToEventsInternal;
        /// a lambda would not match on removal.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            _leftArrowButton.onClick.AddListener(OnLeftArrowClicked);
            _rightArrowButton.onClick.AddListener(OnRightArrowClicked);
            _levelOverviewDisplayer.OnEvolveButtonClicked.AddListener(OnEvolveButtonClicked);
        }
        
        protected override void UnSubscribeToEventsInternal()
        {
            _leftArrowButton.onClick.RemoveListener(OnLeftArrowClicked);
            _rightArrowButton.onClick.RemoveListener(OnRightArrowClicked);
            _levelOverviewDisplayer.OnEvolveButtonClicked.RemoveListener(OnEvolveButtonClicked);
        }

        private void OnLeftArrowClicked()
        {
            if (_isPaginating) return;

            // Level 0 is the lower bound. RefreshPaginationArrows also disables this arrow there,
            // and this check guards clicks that arrive before that refresh.
            if (CurrentIndex - 1 < 0) return;
            // The flag is set before the sequence plays, so clicks that arrive before its first
            // callback are rejected.
            _isPaginating = true;

            var canvasGroup1 = _levelOverviewDisplayer.GetComponent<CanvasGroup>();

            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            // The index and the list highlight change at the start of the sequence. The overview
            // panel shows the new level only inside the paging animation's callback, and the flag
            // clears at the very end.
            sequence.AppendCallback(() =>
            {
                _isPaginating = true;
                CurrentIndex--;
                _levelsListDisplayer.DeselectCurrent(0.4f);
                _levelsListDisplayer.Select(CurrentIndex, 0.4f);
            });
            // Going down a level uses PaginateToRight; its callback draws the new level and
            // refreshes the arrows.
            sequence.Append(UIAnimations.PaginateToRight(canvasGroup1, 0.5f, () =>
            {
                _levelOverviewDisplayer.ShowLevel(CurrentIndex);
                RefreshPaginationArrows();
            }));
            sequence.AppendCallback(() =>
            {
                _isPaginating = false;
            });
        }

        private void OnRightArrowClicked()
        {
            if (_isPaginating) return;

            // The upper bound is inclusive: the index may reach MaxEvolutionLevel but not pass it.
            if (CurrentIndex + 1 > MarketSystem.MaxEvolutionLevel) return;
            _isPaginating = true;

            var canvasGroup1 = _levelOverviewDisplayer.GetComponent<CanvasGroup>();
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendCallback(() =>
            {
                _isPaginating = true;
                CurrentIndex++;
                _levelsListDisplayer.DeselectCurrent(0.4f);
                _levelsListDisplayer.Select(CurrentIndex, 0.4f);
            });
            // Going up a level uses PaginateToLeft, which mirrors the left-arrow path.
            sequence.Append(UIAnimations.PaginateToLeft(canvasGroup1, 0.5f, () =>
            {
                _levelOverviewDisplayer.ShowLevel(CurrentIndex);
                RefreshPaginationArrows();
            }));
            sequence.AppendCallback(() =>
            {
                _isPaginating = false;
            });
        }

        /// <summary>
        /// For example, with MaxEvolutionLevel 10, index 0 disables only the left arrow and index
        /// 10 disables only the right arrow.
        /// </summary>
        private void RefreshPaginationArrows()
        {
            _leftArrowButton.interactable = CurrentIndex > 0;
            _rightArrowButton.interactable = CurrentIndex < MarketSystem.MaxEvolutionLevel;
        }

        /// <summary>
        /// The purchase is handed to MarketSystem, and this menu refreshes nothing here itself.
        /// </summary>
        private void OnEvolveButtonClicked()
        {
            MarketSystem.BuyEvolution();
        }
    }
}
