/*
 * Registers or logs in a user with geo data. Completion arrives through a plain callback, and
 * failure through a callback taking two integers.
 */
using System;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.controllers{
	public interface ICallUserController{
		void Register(System.Action actionRegisterCompleted, System.Action<int,int> actionRegisterFailed, GeoIpResult geoData);
		void Login(System.Action actionLoginCompleted, System.Action<int,int> actionLoginFailed, GeoIpResult geoData);
	}
}
