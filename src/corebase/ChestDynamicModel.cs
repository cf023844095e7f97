using System;

namespace zaltanix.corebase
{
	/// <summary>
	/// A chest the player holds, and when its opening started and ends.
	/// </summary>
	public class ChestDynamicModel
	{
		public string id;
		public string templateId;
		public bool isOpening;
		public DateTime startOpenTime;
		public DateTime finishOpenTime;
	}
}
