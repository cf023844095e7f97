using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace zaltanix.json
{
	/// <summary>
	/// Newtonsoft's contracts, but a dictionary of models that JSON fills in place (every one not
	/// marked ObjectCreationHandling.Replace) merges its entries into the models it holds, and a list
	/// takes the JSON's items instead of adding them to its own (each login pours the static data onto
	/// the same model again).
	/// </summary>
	public class JsonContractResolver : DefaultContractResolver
	{
		private static readonly DictionaryMergeConverter MergeConverter = new DictionaryMergeConverter();

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			if (property.Converter == null && property.ObjectCreationHandling != ObjectCreationHandling.Replace
				&& MergeConverter.CanConvert(property.PropertyType))
			{
				property.Converter = MergeConverter;
			}
			if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
			{
				property.ObjectCreationHandling = ObjectCreationHandling.Replace;
			}
			return property;
		}
	}
}
