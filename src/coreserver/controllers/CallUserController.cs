/*
 * Both methods create their call through CallFactory, so its injected members and command are in
 * place, then copy the geo data and start the call. On success the caller's callback gets nothing
 * back. On failure it gets the reply's result and errorCode.
 */
using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using Zenject;

namespace zaltanix.coreserver.controllers
{
	/// <summary>
	/// Registers a new user or logs in the one this device registered. A failure hands on the
	/// reply's result and error code.
	/// </summary>
	public class CallUserController : ICallUserController
	{
		[Inject] private CallFactory _callFactory;
		[Inject] private IGameStaticModel _gameData;

		public void Register(Action actionRegisterCompleted, Action<int, int> actionRegisterFailed, GeoIpResult geoData)
		{
			CallUserRegister call = _callFactory.Create<CallUserRegister>();
			// Register always sends an empty chat list.
			call.chats = new string[0];
			// With null geo data, lang and country are never set, so those parameters are left out
			// of the request.
			if (geoData != null)
			{
				call.lang = geoData.lang;
				call.country = geoData.country;
			}
			call.Call(reply => actionRegisterCompleted(), reply => actionRegisterFailed(reply.result, reply.errorCode));
		}

		public void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData)
		{
			CallUserLogin call = _callFactory.Create<CallUserLogin>();
			// Login sends the user id held in the static game data.
			call.id_user = _gameData.LocalUserId;
			if (geoData != null)
			{
				call.lang = geoData.lang;
				call.country = geoData.country;
			}
			call.Call(reply => actionLoginCompleted(), reply => actionLoginFailed(reply.result, reply.errorCode));
		}
	}
}
