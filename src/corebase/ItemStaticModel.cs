using System.Collections.Generic;

namespace zaltanix.corebase
{
	/// <summary>
	/// A kind of item: its type and description, the slot categories it fits and the stat modifiers
	/// it gives (stat name → "4" add, "*1.5" multiply, "%20" percentage).
	/// </summary>
	public class ItemStaticModel
	{
		public string id;
		public string type;
		public string description;
		public string[] categories = new string[0];
		public Dictionary<string, string> modifiers = new Dictionary<string, string>();
	}
}
