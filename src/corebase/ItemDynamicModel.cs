namespace zaltanix.corebase
{
	/// <summary>
	/// An item the user owns: its kind and how many of it.
	/// </summary>
	public class ItemDynamicModel
	{
		public string id;
		public string templateId;
		public int quantity;
	}
}
