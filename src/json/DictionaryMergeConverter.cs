using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace zaltanix.json
{
	/// <summary>
	/// Pours a JSON object onto a dictionary of models that exists: an entry whose key is there
	/// already is filled in place (the model keeps its identity, so what holds it sees the change;
	/// its own fields are replaced), a new key gets a new model.
	/// </summary>
	public class DictionaryMergeConverter : JsonConverter
	{
		private static readonly ReactivePropertyConverter ReactiveValues = new ReactivePropertyConverter();

		public override bool CanWrite
		{
			get { return false; }
		}

		// dictionaries keyed by string whose values are models (classes, not texts, arrays or reactive values)
		public override bool CanConvert(Type objectType)
		{
			if (!objectType.IsGenericType || objectType.GetGenericTypeDefinition() != typeof(System.Collections.Generic.Dictionary<,>))
			{
				return false;
			}
			Type[] arguments = objectType.GetGenericArguments();
			Type valueType = arguments[1];
			return arguments[0] == typeof(string) && valueType.IsClass && valueType != typeof(string) && !valueType.IsArray
				&& !ReactiveValues.CanConvert(valueType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}
			IDictionary dictionary = (IDictionary)(existingValue ?? Activator.CreateInstance(objectType));
			Type valueType = objectType.GetGenericArguments()[1];
			JsonSerializer entrySerializer = null;
			foreach (JProperty entry in JObject.Load(reader).Properties())
			{
				object model = dictionary.Contains(entry.Name) ? dictionary[entry.Name] : null;
				if (model != null && entry.Value.Type == JTokenType.Object)
				{
					entrySerializer = entrySerializer ?? ReplacingSerializer(serializer);
					using (JsonReader entryReader = entry.Value.CreateReader())
					{
						entrySerializer.Populate(entryReader, model);
					}
				}
				else
				{
					dictionary[entry.Name] = entry.Value.ToObject(valueType, serializer);
				}
			}
			return dictionary;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		// the same settings, but the objects and lists inside an entry are replaced, not appended to
		private static JsonSerializer ReplacingSerializer(JsonSerializer serializer)
		{
			JsonSerializer replacing = new JsonSerializer
			{
				ContractResolver = serializer.ContractResolver,
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				NullValueHandling = serializer.NullValueHandling
			};
			foreach (JsonConverter converter in serializer.Converters)
			{
				replacing.Converters.Add(converter);
			}
			return replacing;
		}
	}
}
