// Stand-in for Anti-Cheat Toolkit (memory obfuscation): ObscuredBool, held here as a plain bool.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredBoolConverter))]
    public struct ObscuredBool
    {
        private readonly bool _value;

        private ObscuredBool(bool value)
        {
            _value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value._value;
        }
    }

    /// <summary>Reads and writes an ObscuredBool as a JSON bool (settings assets).</summary>
    internal sealed class ObscuredBoolConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ObscuredBool);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return (ObscuredBool)(reader.Value != null && Convert.ToBoolean(reader.Value));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)(ObscuredBool)value);
        }
    }
}
