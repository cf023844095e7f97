/*
 * Request for the "/Save/LoadData" command; OnInject adds the session parameter from the injected
 * server settings and sets the command name.
 */
using Zenject;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Saves
{
	public class CallLoadData : CallBase
	{
		[Inject]
		public CoreServerSettings serverSettings;

		/// <summary>
		/// Write-only: each assignment adds a data_name parameter.
		/// </summary>
		[JsonIgnore]
		public string dataName
		{
			set { AddParameter("data_name", value); }
		}
		public string body;

		[Inject]
		public void OnInject()
		{
			AddParameter("session", serverSettings.session);
			command = "/Save/LoadData";
		}

		public class Factory : CallCreator<CallLoadData>
		{
		}
	}
}
