/*
 * Keeps one office tab open at a time. Initialization readies and hides every tab. Gaining the
 * focus wires the tab buttons through the base subscription and opens tab 0; losing it unwires
 * them and closes the open tab at once. SelectTab swaps the open tab and disables only its own
 * button.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.UI.Buttons;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    /// <summary>
    /// The office, opened by tapping the office in the market. It holds the office tabs (the shop
    /// researches and the stats) with one button per tab; the first tab opens with the menu.
    /// </summary>
    public class OfficeManagerMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;
        [SerializeField] private OfficeManagerTab[] _tabs = null;
        [Tooltip("One per tab, same order.")]
        [SerializeField] private MarketButton[] _tabButtons = null;

        /// <summary>
        /// Kept so that each exact delegate can be removed later, since a new lambda would not
        /// match the one that was added.
        /// </summary>
        private readonly List<UnityAction> _tabListeners = new List<UnityAction>();

        /// <summary>
        /// -1 means no tab is open, so the next SelectTab(0) opens the first tab instead of
        /// returning early.
        /// </summary>
        private int _currentTabIndex = -1;

        protected override void InitializeInternal()
        {
            foreach (var tab in _tabs)
            {
                tab.Initialize();
                tab.gameObject.SetActive(false);
            }
            _currentTabIndex = -1;
        }

        public override void GetFocus()
        {
            base.GetFocus();
            SelectTab(0);
        }

        public override void LoseFocus()
        {
            base.LoseFocus();
            // The tab closes with no fade, and the reset makes the next focus reopen tab 0.
            if (_currentTabIndex >= 0)
                _tabs[_currentTabIndex].Close(0f);
            _currentTabIndex = -1;
        }

        public void SelectTab(int index)
        {
            if (index == _currentTabIndex)
                return;

            if (_currentTabIndex >= 0)
                _tabs[_currentTabIndex].Close(0f);

            _currentTabIndex = index;
            // The index comes from a button's position, so every button needs a tab at the same
            // position.
            _tabs[index].Open();

            // The selected tab's button is the one that cannot be pressed.
            for (int i = 0; i < _tabButtons.Length; i++)
                _tabButtons[i].interactable = i != index;
        }

        protected override void SubscribeToEventsInternal()
        {
            _tabListeners.Clear();
            for (int i = 0; i < _tabButtons.Length; i++)
            {
                // Copied so each listener keeps its own index; capturing i would give every button
                // the loop's final value.
                int index = i;
                UnityAction listener = () => SelectTab(index);
                _tabListeners.Add(listener);
                _tabButtons[i].onClick.AddListener(listener);
            }
        }

        protected override void UnSubscribeToEventsInternal()
        {
            // The listeners pair with the buttons by position because they were added in button
            // order.
            for (int i = 0; i < _tabListeners.Count; i++)
                _tabButtons[i].onClick.RemoveListener(_tabListeners[i]);
            _tabListeners.Clear();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new[] { _bodyArea }, duration);

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new[] { _bodyArea }, duration);
    }
}
