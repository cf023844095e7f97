/*
 * Describes one gacha prize: its kind, raw JSON payload, value, highlight flag, and the ids of
 * items and characters created.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.gachas;
using zaltanix.json;
using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.gachas
{
    public class GachaPrizesModel
    {
        /// <summary>
        /// The field is protected but marked JsonProperty, so Newtonsoft.Json still reads and
        /// writes it.
        /// </summary>
        [JsonProperty]
        protected string type;
        [JsonProperty]
        public string json;

        [JsonIgnore]
        public GachaType Type
        {
            // The stored string goes through ToEnum, with GachaType.NONE passed in.
            get { return type.ToEnum(GachaType.NONE); }
            // The enum member name is stored as text.
            set { type = value.ToString(); }
        }

        /// <summary>
        /// The field is readonly, so only a constructor or a reflection-based deserializer can set
        /// it.
        /// </summary>
        [JsonProperty]
        public readonly int value;

        [JsonProperty]
        public readonly bool highlight;

        public string[] items_created;
        public string[] characters_created;

        /// <summary>
        /// A public parameterless constructor is available for deserialization; the full
        /// constructor is protected and meant for subclasses.
        /// </summary>
        public GachaPrizesModel() { }

        protected GachaPrizesModel(string type, string json, int value, bool highlight, string[] items_created, string[] characters_created)
        {
            this.type = type;
            this.json = json;
            this.value = value;
            this.highlight = highlight;
            this.items_created = items_created;
            this.characters_created = characters_created;
        }
    }
}
