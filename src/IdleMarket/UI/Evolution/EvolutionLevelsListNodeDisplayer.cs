/*
 * Shows one evolution level as a small icon. The sprite is loaded by a name built from the level
 * number, through the injected asset provider. The list calls AsActive to tween the icon to full
 * size when it is selected and AsInactive to tween it to 80% otherwise.
 */
using Zaltanix.Core.Game.AssetsProviders;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionLevelsListNodeDisplayer : DisplayerBase<int>
    {
        [SerializeField] private Image _icon = null;

        [Zenject.InjectAttribute]
        protected IAssetProvider AssetProvider { get; private set; }

        protected override void ShowInternal(int element)
        {
            Sprite sprite = AssetProvider.ProvideResourceByName<Sprite>(CreateIconName(element));

            _icon.sprite = sprite;
        }

        /// <summary>
        /// Level 3 gives "evolution_icon_small_3".
        /// </summary>
        private static string CreateIconName(int level)
            => string.Format("evolution_icon_small_{0}", level);

        public void AsActive(float duration = 0.4f)
        {
            _icon.transform.DOScale(1, duration);
        }

        public void AsInactive(float duration = 0.4f)
        {
            _icon.transform.DOScale(0.8f, duration);
        }
    }
}
