/*
 * Drives the office manager's improvements tab, a panel of research displayers fed by generator
 * models from the injected market system. InitializeInternal sets the displayers up. ShowAnimated
 * first hands most of them their generator model, looked up by string id, and then fades the tab's
 * CanvasGroup in. HideAnimated only fades it out. OnSecondElapsed asks the same displayers that
 * ShowAnimated feeds to refresh.
 */
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerImprovementsTab : OfficeManagerTab
    {
        /// <summary>
        /// Zenject fills this after construction. It is the only source of the generator models
        /// handed to the displayers.
        /// </summary>
        [Inject] protected MarketSystem MarketSystem { get; private set; }

        [SerializeField] CanvasGroup _descriptionArea = null;

        [SerializeField] CanvasGroup _researchesArea = null;

        [Header("Researches")]
        [SerializeField] OfficeManagerResearchDisplayer _parkingResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _backeryResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _fruitResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _meatResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _fishResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _clothingResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _fraganceResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _electronicsResearch = null;
        [SerializeField] OfficeManagerResearchDisplayer _smartphoneResearch = null;


        /// <summary>
        /// Every one of the nine displayers is initialized here, including the smartphone one,
        /// which ShowAnimated and OnSecondElapsed do not touch.
        /// </summary>
        protected override void InitializeInternal()
        {
            _parkingResearch.Initialize();
            _backeryResearch.Initialize();
            _fruitResearch.Initialize();
            _meatResearch.Initialize();
            _fishResearch.Initialize();
            _clothingResearch.Initialize();
            _fraganceResearch.Initialize();
            _electronicsResearch.Initialize();
            _smartphoneResearch.Initialize();
        }

        /// <summary>
        /// The tab's own CanvasGroup must be on this GameObject; otherwise GetComponent returns
        /// null and the fade cannot be built. The sequence is tagged "UI", so DOTween calls that
        /// target that id, such as killing all "UI" tweens, also act on it.
        /// </summary>
        public override Sequence ShowAnimated(float duration = 0.2f)
        {
            var canvasGroup = this.GetComponent<CanvasGroup>();

            var sequence = DOTween.Sequence();
            sequence.SetId("UI");

            // The callback sits at the start of the sequence, so the displayers receive fresh
            // models before the fade runs, each time the tab is shown.
            sequence.AppendCallback(() =>
            {
                _parkingResearch.Show(MarketSystem.GetGeneratorModel("PARKING"));
                _backeryResearch.Show(MarketSystem.GetGeneratorModel("BAKERY"));
                _fruitResearch.Show(MarketSystem.GetGeneratorModel("FRUIT"));
                _meatResearch.Show(MarketSystem.GetGeneratorModel("MEAT"));
                _fishResearch.Show(MarketSystem.GetGeneratorModel("FISH"));
                _clothingResearch.Show(MarketSystem.GetGeneratorModel("CLOTHING"));
                _fraganceResearch.Show(MarketSystem.GetGeneratorModel("FRAGANCE"));
                _electronicsResearch.Show(MarketSystem.GetGeneratorModel("ELECTRONICS"));
            });
            

            // Alpha goes to 1 over duration seconds, which is 0.2 by default. A duration of 0 sets
            // it at once.
            sequence.Append(canvasGroup.DOFade(1f,duration));

            return sequence;
        }

        /// <summary>
        /// Only alpha changes here; the displayers keep whatever they last showed.
        /// </summary>
        public override Sequence HideAnimated(float duration = 0.2f)
        {
            var canvasGroup = this.GetComponent<CanvasGroup>();

            var sequence = DOTween.Sequence();
            sequence.SetId("UI");

            sequence.Append(canvasGroup.DOFade(0f, duration));

            return sequence;
        }

        /// <summary>
        /// Only the eight displayers that ShowAnimated fills are refreshed.
        /// </summary>
        protected override void OnSecondElapsed()
        {
            _parkingResearch.Refresh();
            _backeryResearch.Refresh();
            _fruitResearch.Refresh();
            _meatResearch.Refresh();
            _fishResearch.Refresh();
            _clothingResearch.Refresh();
            _fraganceResearch.Refresh();
            _electronicsResearch.Refresh();
        }
    }
}
