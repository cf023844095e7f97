using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.UI;
using Zenject;

namespace Zaltanix.IdleMarket.Selection
{
	/// <summary>
	/// Taps on world objects: a tapped zone, checkout, parking or office opens its menu, unless the
	/// filter forbids its type (a popup or a tutorial step) or the system is disabled. The tap is
	/// handled on the next Tick.
	/// </summary>
	public class SelectSystem
	{
		[Inject] private UISystem _uiSystem;

		private SelectController.eType _filter = SelectController.eType.NONE;
		private SelectController _pendingSelection;
		private bool _isEnabled;

		public void Init()
		{
			_isEnabled = true;
			_pendingSelection = null;
			Unfilter();
			SelectController.Tapped = OnTapped;
		}

		public void Tick(float deltaTime)
		{
			SelectController selected = _pendingSelection;
			_pendingSelection = null;

			if (selected == null || !_isEnabled || !IsSelectable(selected.type)) return;
			if (_uiSystem.HasPopupVisible) return;

			_uiSystem.ShowMenuFor(selected.type, FindZoneId(selected));
		}

		public void Disable()
		{
			_isEnabled = false;
			_pendingSelection = null;
		}

		/// <summary>
		/// Only objects of that type can be selected; INVALID allows none, NONE all.
		/// </summary>
		public void Filter(SelectController.eType type)
		{
			_filter = type;
		}

		public void Unfilter()
		{
			_filter = SelectController.eType.NONE;
		}

		public bool IsSelectable(SelectController.eType type)
		{
			if (type == SelectController.eType.NONE || type == SelectController.eType.INVALID) return false;
			if (_filter == SelectController.eType.NONE) return true;
			return type == _filter;
		}

		private void OnTapped(SelectController selected)
		{
			_pendingSelection = selected;
		}

		/// <summary>
		/// The id of the zone the object belongs to; null for the office.
		/// </summary>
		private static string FindZoneId(SelectController selected)
		{
			GeneratorControllerBase generator = selected.GetComponentInParent<GeneratorControllerBase>();
			if (generator == null) return null;
			return generator.GetId();
		}
	}
}
