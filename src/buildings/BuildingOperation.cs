namespace zaltanix.buildings
{
	/// <summary>
	/// How the last operation of the BuildingsController went: its error code (BuildingsNone when it
	/// succeeded) and the experience it rewarded.
	/// </summary>
	public class BuildingOperation
	{
		public int errorCode = ErrorCodes.BuildingsNone;
		public int xp;
	}
}
