/*
 * A scroller cell that displays a level's text and enters a scene when clicked. Its kernel comes
 * from Zenject field injection.
 */
using UnityEngine;
using TMPro;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Zaltanix.Frameworks.MVC;
using zaltanix.kernel;
using Zenject;

namespace zaltanix.game.ui
{
    public class LevelCellView : View<LevelData>, IEnhancedScrollerCellView
    {
        // text to represent our cell data
        public TextMeshProUGUI text;

        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }

        [Inject]
        private Kernel _kernel;

        protected override void Show(LevelData model)
        {
            text.text = model.text;
        }

        /// <summary>
        /// Every cell loads the scene registered under id 2 in the kernel settings, whatever level
        /// it shows.
        /// </summary>
        public void OnCellViewClick()
        {
            // The kernel is only set if the cell was injected. Otherwise this line throws.
            SceneModel sceneGame =  _kernel.settings.GetSceneById(2);
            _kernel.EnterScene(sceneGame);
        }

        public void RefreshCellView()
        {

        }
    }
}
