namespace zaltanix.corebase
{
	/// <summary>
	/// A kind of chest: the seconds it takes to open.
	/// </summary>
	public class ChestStaticModel
	{
		public string id;
		public int time_to_open;
	}
}
