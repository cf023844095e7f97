/*
 * Shows a generator's products as a horizontally scrolling list of nodes. Initialization adopts
 * the nodes already under the container, keeps the first as a cloning template and hides them all.
 * Showing a model clones extra nodes when needed, then shows and fills one node per product. It
 * hides the surplus and scrolls to the current product. Refresh and RepositionListScroll then act
 * on the model last shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

using Zaltanix.IdleMarket.Generators;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointProductListDisplayer : DisplayerBase<GeneratorModel>
    {
        #region Fields

        [SerializeField] private Transform _productsContainer;

        [SerializeField] private zaltanix.ui.TextLocalize _titleLabel;

        [SerializeField] private ScrollRect _scroll;

        /// <summary>
        /// Taken from the first child found at initialization. CreateNode clones it, so the
        /// container needs at least one node before a model with more products than nodes is shown.
        /// </summary>
        private SellingPointProductListNode _nodePrefab;

        /// <summary>
        /// Pooled nodes in product order, where node i shows product i; nodes are hidden when
        /// unused, never destroyed.
        /// </summary>
        private List<SellingPointProductListNode> _nodes = null;

        #endregion

        #region Properties

        [Inject]
        protected DiContainer Container { get; private set; }


        #endregion

        #region Methods

        protected override void InitializeInternal()
        {
            _nodes = new List<SellingPointProductListNode>();
            // Fetch nodes
            var nodes = _productsContainer.GetComponentsInChildren<SellingPointProductListNode>();
            foreach (var node in nodes)
            {
                if (_nodePrefab == null)
                {
                    _nodePrefab = node;
                }
                
                RegisterNode(node);
                HideNode(node);
            }
        }

        protected override void ShowInternal(GeneratorModel element)
        {
            // The key is the generator's name key plus "_UNLOCKS", e.g. "BAKERY" becomes
            // "BAKERY_UNLOCKS".
            _titleLabel.key = $"{element.NameKey}_UNLOCKS";
            _titleLabel.Localize();
            // Show all active products
            for (int productIndex = 0 ; productIndex < element.ProductsCount ; productIndex++)
            {
                // Nodes are appended one at a time in index order, so after this branch
                // _nodes[productIndex] exists.
                if (productIndex >= _nodes.Count) 
                {
                    Debug.Log("Creating new node for product index " + productIndex);
                    var newNode = CreateNode();
                    RegisterNode(newNode);
                }

                var node = _nodes[productIndex];
                ShowNode(node);
                node.ShowProduct(element, productIndex);
            }
            // Hide the rest
            for (int productIndex = element.ProductsCount ; productIndex < _nodes.Count ; productIndex++)
            {
                var node = _nodes[productIndex];
                HideNode(node);
            }

            // A duration of 0 jumps straight to the current product instead of animating.
            RepositionListScroll( 0f);
        }

        /// <summary>
        /// Relies on ShowInternal having run for this model, so that a node exists for every
        /// product index.
        /// </summary>
        public override void Refresh()
        {
            for (int productIndex = 0 ; productIndex < model.ProductsCount ; productIndex++)
            {
                _nodes[productIndex].Refresh();
            }
            
            RepositionListScroll();
        }
        
        public void RepositionListScroll(float duration = 1f)
        {
            // Normalized position of the current product along the list: with 5 products and
            // ProductIndex 2, 2 / 4 = 0.5 scrolls to the middle.
            float scrollProgress = (model.ProductIndex) / (model.ProductsCount - 1f);
            // Stops any scroll tween still running, so repeated calls do not stack competing
            // tweens.
            _scroll.DOKill();
            _scroll.DOHorizontalNormalizedPos(scrollProgress, duration).SetEase(Ease.OutBack);
        }

        private SellingPointProductListNode CreateNode()
        {
            SellingPointProductListNode node = Instantiate(_nodePrefab, _productsContainer);
            // Runtime clones are not injected automatically; this fills the node's injected
            // members, such as its asset provider.
            Container.InjectGameObject(node.gameObject);
            return node;
        }

        private void RegisterNode(SellingPointProductListNode node)
        {
            _nodes.Add(node);
        }

        private void ShowNode(SellingPointProductListNode node)
        {
            node.gameObject.SetActive(true);
        }

        private void HideNode(SellingPointProductListNode node)
        {
            node.gameObject.SetActive(false);
        }

        #endregion
    }
}
