using System;
using System.Collections.Generic;
using zaltanix.coreserver.engine;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// A call to the game server: the command ("Service/Method") and its parameters go to the
	/// web-call engine, which pours the reply onto the call's public fields and then ends it.
	/// </summary>
	public class CallBase
	{
		public enum ePriority
		{
			PRIORITY_URGENT,
			PRIORITY_NORMAL
		}

		[JsonIgnore]
		public string command;

		[JsonIgnore]
		public Dictionary<string, object> callParameters = new Dictionary<string, object>();

		[JsonIgnore]
		public ePriority priority = ePriority.PRIORITY_NORMAL;

		// the reply's result: ErrorCodes.ResultOK when the server did the command
		public int result;

		// the reason of a failed call: the server's error code, or ErrorCodes.ConnectionError
		public int errorCode;

		[Inject] private IWebCallEngine _webCallEngine;

		private Action<CallBase> _actionOnOk;
		private Action<CallBase> _actionOnFail;

		protected void AddParameter(string key, object value)
		{
			callParameters[key] = value;
		}

		public virtual void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
		{
			_actionOnOk = actionOnOk;
			_actionOnFail = actionOnFail;
			_webCallEngine.AddNewCall(this);
		}

		// the engine ends the call once the reply is in
		internal void Terminate(bool ok)
		{
			if (ok)
			{
				OnTerminatedOk();
			}
			else
			{
				OnTerminatedFail();
			}
		}

		protected virtual void OnTerminatedOk()
		{
			if (_actionOnOk != null)
			{
				_actionOnOk(this);
			}
		}

		protected virtual void OnTerminatedFail()
		{
			if (_actionOnFail != null)
			{
				_actionOnFail(this);
			}
		}
	}
}
