namespace zaltanix.buildings
{
	/// <summary>
	/// A kind of building: size and category, what it costs and takes to build at each level, what
	/// it produces and stores, and its boost.
	/// </summary>
	public class BuildingStaticModel
	{
		public string id;
		public string name;
		public int width;
		public int height;
		public string category;
		public int[] main_building_requeriment;
		public int[] build_duration;
		public string[] build_resource_1;
		public int[] build_cost_1;
		public string[] build_resource_2;
		public int[] build_cost_2;
		public int[] max_per_main_building_level;
		public string[] resource_produced;
		public int[] resource_production;
		public int[] resource_storage;
		public int[] experience_reward;
		public string worker_required;
		public int boost_duration;
		public double boost_factor;
		public int[] boost_cost;
	}
}
