namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Where the player is: the country and language that register and login send.
	/// </summary>
	public class GeoIpResult
	{
		public string country;
		public string lang;
	}
}
