namespace zaltanix.corebase
{
	/// <summary>
	/// A player of the user's account.
	/// </summary>
	public class PlayerDynamicModel
	{
		public string id;
	}
}
