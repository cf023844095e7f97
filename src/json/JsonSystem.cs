using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.json
{
	/// <summary>
	/// JSON through Newtonsoft.Json, with ReactiveProperty values read and written as plain values.
	/// PopulateObject pours JSON onto an object that exists: objects it holds are filled in place,
	/// and so are the models of its dictionaries whose keys the JSON names again.
	/// </summary>
	public class JsonSystem : IJsonSystem
	{
		private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonContractResolver(),
			Converters = new List<JsonConverter> { new ReactivePropertyConverter() }
		};

		public T DeserializeObject<T>(string rawData)
		{
			return JsonConvert.DeserializeObject<T>(rawData, _settings);
		}

		public object DeserializeObject(Type type, string rawData)
		{
			return JsonConvert.DeserializeObject(rawData, type, _settings);
		}

		public void PopulateObject(string rawData, object target)
		{
			JsonConvert.PopulateObject(rawData, target, _settings);
		}

		// merges the read entries into the live dictionary: new ids are added, known ids replaced
		public void PopulateDictionary<K, V>(Dictionary<K, V> _data, Dictionary<K, V> _deserialized)
		{
			if (_deserialized == null || ReferenceEquals(_data, _deserialized))
			{
				return;
			}
			foreach (KeyValuePair<K, V> pair in _deserialized)
			{
				_data[pair.Key] = pair.Value;
			}
		}

		public string SerializeObject(object data)
		{
			return JsonConvert.SerializeObject(data, _settings);
		}
	}
}
