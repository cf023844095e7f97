/*
 * Wraps JSON handling: it deserialises by generic or runtime type, populates an existing object,
 * serialises to a string, and populates between two dictionaries of the same key and value types.
 */
using System.Collections.Generic;

namespace zaltanix.json{
	public interface IJsonSystem{
		T DeserializeObject<T>(string rawData);
		object DeserializeObject (System.Type type, string rawData);
		void PopulateObject(string rawData,object target);
		void PopulateDictionary<K,V>(Dictionary<K,V> _data,Dictionary<K,V> _deserialized);
		string SerializeObject(object data);
	}
}
