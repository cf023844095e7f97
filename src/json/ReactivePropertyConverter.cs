using System;
using Newtonsoft.Json;
using UniRx;

namespace zaltanix.json
{
	/// <summary>
	/// Reads and writes a ReactiveProperty&lt;T&gt; as its plain value. A property that is already
	/// there gets the new value, so its subscribers hear of the change.
	/// </summary>
	public class ReactivePropertyConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return GetValueType(objectType) != null;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			object value = serializer.Deserialize(reader, GetValueType(objectType));
			object property = existingValue ?? Activator.CreateInstance(objectType);
			property.GetType().GetProperty("Value").SetValue(property, value);
			return property;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value.GetType().GetProperty("Value").GetValue(value));
		}

		// the T of ReactiveProperty<T> for that type or one of its subclasses; null for other types
		private static Type GetValueType(Type objectType)
		{
			for (Type type = objectType; type != null; type = type.BaseType)
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ReactiveProperty<>))
				{
					return type.GetGenericArguments()[0];
				}
			}
			return null;
		}
	}
}
