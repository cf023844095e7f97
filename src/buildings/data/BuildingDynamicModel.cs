namespace zaltanix.buildings.data
{
	/// <summary>
	/// The name the haxe-side code gives a player's building: the buildings of the
	/// BuildingsController are of this class.
	/// </summary>
	public class BuildingDynamicModel : zaltanix.buildings.BuildingDynamicModel
	{
	}
}
