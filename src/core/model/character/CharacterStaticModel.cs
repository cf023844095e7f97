/*
 * Per-type character definition read from JSON. Its array fields are private or internal and are
 * exposed through properties that return clones, so callers can change the returned arrays without
 * altering the template.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.core.model.character
{
	public class CharacterStaticModel
	{
		public string[] EvolutionItems
		{
			get { return (string[]) evolution_items.Clone(); }
		}
		
		public int[] EvolutionQuantity
		{
			get { return (int[])evolution_quantity.Clone(); }
		}
		
		public string[] EvolutionResources
		{
			// With no evolution_resources, a fresh array of ten nulls is returned instead.
			get { return evolution_resources == null ? new String[10] : (string[])evolution_resources.Clone(); }
		}

		public int[] EvolutionAmount
		{
			get { return (int[])evolution_amounts.Clone(); }
		}

		public int[] ExperienceRequired
		{
			get { return (int[])experience_required.Clone(); }
		}

		/// <summary>
		/// Entry 0 is the minimum HP and entry 1 the maximum, as Character reads them.
		/// </summary>
		public int[] HP
		{
			get { return (int[])hp.Clone(); }
		}
		
		[JsonProperty]
		public readonly string id;
        
		[JsonProperty]
		public readonly string name;
        
		[JsonProperty]
		public readonly string view;
        
		[JsonProperty]
		public readonly int rarity;
        
		[JsonProperty]
		public readonly int max_level;
		
		[JsonProperty]
		private string[] evolution_items;
		
		[JsonProperty]
		internal int[] evolution_quantity;
		
		[JsonProperty]
		internal string[] evolution_resources;
		
		[JsonProperty]
		internal int[] evolution_amounts;
        
		[JsonProperty]
		public readonly string evolution_target;
        
		[JsonProperty]
		private int[] experience_required;
        
		[JsonProperty]
		public readonly string exp_curve;
        
		[JsonProperty]
		private int[] hp;
		
		/// <summary>
		/// Names the leveling curve that Character uses to scale HP by level.
		/// </summary>
		[JsonProperty]
		public readonly string hp_curve;
	}
}
