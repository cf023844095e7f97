/*
 * Resolves geo-IP data asynchronously: onOk receives a GeoIpResult, while onFail gets no
 * arguments.
 */
using System;

namespace zaltanix.coreserver.calls{
	public interface ICallGeoIp
	{
		GeoIpResult geoData{get;}
		void Localize(Action<GeoIpResult> onOk,Action onFail);
	}
}
