namespace zaltanix.corebase
{
	/// <summary>
	/// A gacha spin of the static data.
	/// </summary>
	public class GachaSpinStaticModel
	{
		public string id;
	}
}
