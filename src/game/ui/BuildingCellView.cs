/*
 * A scroller cell that shows one building and reports a click back through a callback. The owner
 * must call SetData and SetCallback each time the cell is reused.
 */
using UnityEngine;
using TMPro;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using zaltanix.corebase;

using zaltanix.buildings;

namespace zaltanix.game.ui
{
	public class BuildingCellView : MonoBehaviour, IEnhancedScrollerCellView
	{
		// text to represent our cell data
		public TextMeshProUGUI text;

        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }

        private Building _building = null;
		private OnSelectedBuilding _callback = null;

        /// <summary>
        /// The callback is dropped whenever the cell is disabled, so a recycled cell must get
        /// SetCallback again or its clicks do nothing.
        /// </summary>
        void OnDisable ()
        {
            _callback = null;
        }

        /// <summary>
        /// The data must not be null, because the label reads its Id straight away.
        /// </summary>
        public void SetData(Building data)
		{
            _building = data;
			text.text = "Building " + _building.Id;
        }

        public void SetCallback (OnSelectedBuilding callback)
        {
            _callback = callback;
        }

		/// <summary>
		/// Passes whatever building was last set, which is null if SetData never ran.
		/// </summary>
		public void OnCellViewClick()
		{
            if (_callback != null)
                _callback(_building);
        }

        /// <summary>
        /// The cell keeps no state beyond the building and the label, so the scroller's refresh
        /// hook has nothing to do.
        /// </summary>
        public void RefreshCellView()
        {

        }

        public delegate void OnSelectedBuilding (Building building);
    }
}
