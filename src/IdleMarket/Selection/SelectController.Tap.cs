using System;

namespace Zaltanix.IdleMarket.Selection
{
	public partial class SelectController
	{
		/// <summary>
		/// Where taps on selectable world objects go: the SelectSystem that was initialised last.
		/// </summary>
		internal static Action<SelectController> Tapped;

		/// <summary>
		/// Unity sends it when the object's collider is tapped.
		/// </summary>
		private void OnMouseDown()
		{
			Tapped?.Invoke(this);
		}
	}
}
