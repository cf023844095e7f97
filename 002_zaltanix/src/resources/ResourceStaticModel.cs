namespace zaltanix.resources
{
	/// <summary>
	/// A resource of the game (gold, gems, …); the premium one is bought with real money.
	/// </summary>
	public class ResourceStaticModel
	{
		public string id;
		public bool premium;
	}
}
