namespace zaltanix.corebase
{
	/// <summary>
	/// A chest the player holds (data) with its kind (template).
	/// </summary>
	public class ChestModel
	{
		public ChestDynamicModel data;
		public ChestStaticModel template;

		public void Init(ChestDynamicModel dynamicModel, ChestStaticModel staticModel)
		{
			data = dynamicModel;
			template = staticModel;
		}
	}
}
