using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    /// <summary>
    /// Office tab with the market totals and the list of built shops, redrawn every second.
    /// </summary>
    public class OfficeManagerStatsTab : OfficeManagerTab
    {
        [Inject] protected MarketSystem MarketSystem { get; private set; }

        [SerializeField] private OfficeManagerStatsSummary _summary = null;
        [SerializeField] private OfficeManagerStatsProductsList _productsList = null;

        protected override void InitializeInternal()
        {
            _productsList.Initialize();
        }

        public override Sequence ShowAnimated(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            // Filled before the fade, as the improvements tab does.
            sequence.AppendCallback(Redraw);
            sequence.Append(base.ShowAnimated(duration));
            return sequence;
        }

        protected override void OnSecondElapsed()
        {
            Redraw();
        }

        private void Redraw()
        {
            _summary.Refresh();
            _productsList.Show(MarketSystem.GetModel());
        }
    }
}
