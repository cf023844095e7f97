namespace zaltanix.resources
{
	/// <summary>
	/// A resource of the game (gold, gems, …); the premium one is bought with real money. The others
	/// may be bought with premium: units_per_premium of them for one premium unit (0: not for sale).
	/// </summary>
	public class ResourceStaticModel
	{
		public string id;
		public bool premium;
		public int units_per_premium;
	}
}
