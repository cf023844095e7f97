/*
 * Request for the "/Save/SaveData" command; each write-only property adds one parameter when
 * assigned, and OnInject adds the session parameter and sets the command once injection runs.
 */
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Saves
{
	public class CallSaveData : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		[JsonIgnore]
		public int dataTime
		{
			// The integer is converted to text before it is added as a parameter.
			set { AddParameter("data_time", value.ToString()); }
		}

		[JsonIgnore]
		public string dataName
		{
			set { AddParameter("data_name", value); }
		}

		[JsonIgnore]
		public string body
		{
			set { AddParameter("body", value); }
		}

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/Save/SaveData";
		}

		public class Factory : CallCreator<CallSaveData>
		{
		}
	}
}
