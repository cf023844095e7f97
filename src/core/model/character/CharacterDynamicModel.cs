/*
 * Saved per-character state read from JSON. Level and xp live in UniRx reactive properties, so
 * setting them through level or xp notifies subscribers of rxLevel and rxXp; the rx fields
 * themselves are excluded from JSON.
 */
using Newtonsoft.Json;
using UniRx;

namespace zaltanix.core.model.character
{
	public class CharacterDynamicModel
	{
		[JsonProperty]
		public string id;
		
		[JsonProperty]
		public string templateId;
		
		[JsonProperty]
		public int fragments;
		
		[JsonProperty]
		public int current_health;

		[JsonProperty]
		public string[] equipped_items;

		[JsonProperty] 
		public string[] inventories;

		[JsonIgnore]
		public ReactiveProperty<int> rxLevel = new ReactiveProperty<int>();

		[JsonIgnore] 
		public ReactiveProperty<int> rxXp = new ReactiveProperty<int>();
		
		public int level { get { return rxLevel.Value; } set { rxLevel.Value = value; } }

		public int xp { get { return rxXp.Value; } set { rxXp.Value = value; } }
	}
}
