/*
 * Builds a T from a Json.NET JObject for a given type, and exposes the matching JsonConverter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace zaltanix.json
{
    public interface IJsonCreationConverter<T>
    {
        T Create(Type objectType, JObject jObject);

	    JsonConverter Converter{get;}
    }
}
