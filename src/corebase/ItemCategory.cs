using Zaltanix.Lang;

namespace zaltanix.corebase
{
	/// <summary>
	/// The category of an inventory slot or an item; a slot of category ALL takes any item.
	/// </summary>
	public class ItemCategory : EnumBaseType
	{
		public ItemCategory(string name) : base(name) { }

		public readonly static ItemCategory ALL = new ItemCategory("ALL");

		public override EnumBaseType GetDefaultValue()
		{
			return ALL;
		}
	}
}
