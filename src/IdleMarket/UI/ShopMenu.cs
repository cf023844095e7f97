using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The gems shop: one ShopInAppWidget per in-app of the static data marked show_in_shop. The
    /// tiles are cloned from the one placed under the container, and each tile's button buys its
    /// in-app through the widget.
    /// </summary>
    public class ShopMenu : MarketMenu
    {
        [SerializeField] private CanvasGroup _headerArea = null;
        [SerializeField] private CanvasGroup _bodyArea = null;
        [SerializeField] private Transform _tilesContainer = null;

        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private DiContainer _container;

        private ShopInAppWidget _tileTemplate;
        private readonly Dictionary<string, ShopInAppWidget> _tiles = new Dictionary<string, ShopInAppWidget>();

        protected override void InitializeInternal()
        {
            if (_tileTemplate == null)
            {
                _tileTemplate = _tilesContainer.GetComponentInChildren<ShopInAppWidget>(true);
                _tileTemplate.gameObject.SetActive(false);
            }
        }

        public override void GetFocus()
        {
            base.GetFocus();

            foreach (var inAppId in _gameStaticModel.InApps)
            {
                InAppStaticModel inApp = _gameStaticModel.GetInApp(inAppId);
                if (inApp == null || !inApp.show_in_shop)
                    continue;

                if (!_tiles.TryGetValue(inAppId, out var tile))
                {
                    tile = CreateTile(inAppId);
                    _tiles.Add(inAppId, tile);
                }

                tile.SetInApp(inApp);
                tile.Refresh();
            }
        }

        private ShopInAppWidget CreateTile(string inAppId)
        {
            var tile = Instantiate(_tileTemplate, _tilesContainer);
            tile.name = inAppId;
            // Clones need injection of their own, as the rows of the office stats list do.
            _container.InjectGameObject(tile.gameObject);
            tile.gameObject.SetActive(true);

            // The template's buy button was wired in the editor; each clone is wired here.
            var buyButton = tile.GetComponentInChildren<MarketButton>(true);
            buyButton.name = "Buy_" + inAppId;
            buyButton.onClick.AddListener(tile.BuyInApp);
            return tile;
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
            => UIAnimations.ShowMenu(_headerArea, new[] { _bodyArea }, duration);

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
            => UIAnimations.HideMenu(_headerArea, new[] { _bodyArea }, duration);
    }
}
