/*
 * Shows a horizontal row of evolution-level nodes and highlights the level stored in a market
 * model. Setup collects the child node displayers, gives each its index as the level to show, and
 * shrinks all of them. Showing a model first deselects whatever was selected and then selects the
 * model's evolution level. Selecting grows that node, lights its pagination dot, tweens the scroll
 * view to the level's share of the maximum level and rewrites the "n/total" label.
 * CurrentSelectedIndex is the state that links Select to the next DeselectCurrent.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Pagination;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionLevelsListDisplayer : DisplayerBase<MarketModel>
    {
        [Zenject.InjectAttribute]
        protected MarketSystem MarketSystem { get; private set; }

        /// <summary>
        /// Holds -1 until the first Select, and DeselectNode ignores that value.
        /// </summary>
        public int CurrentSelectedIndex { get; private set; }

        protected override void InitializeInternal ()
        {
            _paginationIndicator.Initialize();
            // Passing true also gathers inactive children, so every node gets an index; a node's
            // order in the hierarchy is the evolution level it shows.
            _nodes = GetComponentsInChildren<EvolutionLevelsListNodeDisplayer>(true);
            for (int i = 0; i < _nodes.Length; i++)
            {
                EvolutionLevelsListNodeDisplayer node = _nodes[i];
                node.Show(i);
                // All nodes start shrunk, and this tween lasts 0.4 s rather than snapping.
                node.AsInactive(0.4f);
            }

            CurrentSelectedIndex = -1;
        }

        protected override void ShowInternal (MarketModel element)
        {
            DeselectCurrent(0.4f);
            Select(element.evolution, 0.4f);
        }

        /// <summary>
        /// evolutionLevel must be a valid index into _nodes, because it is used directly with no
        /// range check.
        /// </summary>
        public void Select(int evolutionLevel, float duration = 0.4f)
        {
            _nodes[evolutionLevel].AsActive();
            _paginationIndicator.ActivateNode(evolutionLevel, duration);

            // Level 2 with a maximum level of 4 gives 0.5, so the list scrolls halfway.
            float normalized = (float)evolutionLevel / (float)MarketSystem.MaxEvolutionLevel;
            _scroll.DOHorizontalNormalizedPos(normalized, duration);
            
            CurrentSelectedIndex = evolutionLevel;
            
            RefreshIndexLabel();
        }

        public void DeselectCurrent(float duration = 0.4f)
        {
            _paginationIndicator.DeactivateCurrentNode(duration);
            DeselectNode(CurrentSelectedIndex, duration);
        }

        /// <summary>
        /// Out-of-range indices return early, so DeselectCurrent can run before any selection while
        /// the index is still -1.
        /// </summary>
        private void DeselectNode(int nodeIndex, float duration)
        {
            if (nodeIndex < 0)
                return;
            if (nodeIndex >= _nodes.Length)
                return;

            _nodes[nodeIndex].AsInactive(duration);
        }

        private void RefreshIndexLabel()
        {
            // Levels are shown 1-based: index 2 with a maximum level of 4 reads "3/5".
            _scrollIndexLabel.text = (CurrentSelectedIndex + 1) + "/" + (MarketSystem.MaxEvolutionLevel + 1);
        }

        [SerializeField] private PaginationIndicator _paginationIndicator = null;
        [SerializeField] private ScrollRect _scroll = null;
        [SerializeField] private TextMeshProUGUI _scrollIndexLabel = null;

        protected EvolutionLevelsListNodeDisplayer[] _nodes = null;
    }
}
