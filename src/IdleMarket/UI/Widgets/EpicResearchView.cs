/*
 * Fills one premium research card in the UI from its static model and an amount. RefreshData looks
 * up the title and description under the RESEARCHES category and the shop name under SHOPS, then
 * loads the icon sprite by name through the injected asset provider.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.PremiumResearch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class EpicResearchView : MonoBehaviour
    {
        /// <summary>
        /// Set by Zenject, so the view must come from the container before RefreshData runs.
        /// </summary>
        [Inject] private IAssetProvider _assetProvider;

        [SerializeField]
        private TextMeshProUGUI _amountLabel = null;

        [SerializeField]
        private Image _icon = null;

        [SerializeField]
        private TextMeshProUGUI _titleLabel = null;

        [SerializeField]
        private TextMeshProUGUI _descLabel = null;

        public void RefreshData(PremiumResearchStaticModel staticModel, int amount)
        {
            if(staticModel == null)
                return;
            _amountLabel.text = "+" + amount;
            string localizableString = staticModel.id.ToUpper();
            _titleLabel.text = Language.Get(localizableString, "RESEARCHES");
            // The localized text is a format string: placeholder 0 takes the bonus, placeholder 1
            // the shop name.
            var description = Language.Get(staticModel.type.ToString() + "_DESC", "RESEARCHES");
            var shop = "";
            // With shop "none", placeholder 1 stays empty.
            if(staticModel.shop != "none")
            {
                shop = Language.Get(staticModel.shop, "SHOPS").ToLower();
            }
            _descLabel.text = string.Format(description,
                staticModel.bonus_per_level * 100,
                shop);

            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(staticModel.icon);
        }
    }
}
