namespace zaltanix.corebase
{
	/// <summary>
	/// A leveling curve: the factor of each level.
	/// </summary>
	public class LevelingStaticModel
	{
		public string id;
		public float[] Curve;
	}
}
