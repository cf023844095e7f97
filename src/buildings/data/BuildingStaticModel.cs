namespace zaltanix.buildings.data
{
	/// <summary>
	/// The name the haxe-side code gives the building templates: the templates of the
	/// BuildingsController are of this class.
	/// </summary>
	public class BuildingStaticModel : zaltanix.buildings.BuildingStaticModel
	{
	}
}
