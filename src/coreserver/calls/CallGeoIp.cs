using System;
using System.Globalization;
using UnityEngine;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Localizes the player from the device: its region and language settings.
	/// </summary>
	public class CallGeoIp : ICallGeoIp
	{
		public GeoIpResult geoData { get; private set; }

		public void Localize(Action<GeoIpResult> onOk, Action onFail)
		{
			geoData = new GeoIpResult
			{
				country = RegionInfo.CurrentRegion.TwoLetterISORegionName,
				lang = Application.systemLanguage.ToString()
			};
			onOk(geoData);
		}
	}
}
