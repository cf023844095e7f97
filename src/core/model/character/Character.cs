/*
 * Runtime character that combines its static template with its saved dynamic data. The constructor
 * derives MAX_HP from the template's HP range and the leveling curve named by hp_curve, and starts
 * HP at that maximum. It then runs the SetupStats hook and equips every item held in inventories
 * that affect their owner. Equipping adds an item's modifiers to the stat collection and records
 * the item; unequipping reverses both, so GetStat values reflect the equipped set.
 */
using System;
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Core.Game.Builder;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.RPG.Stats;
using UnityEngine;

namespace zaltanix.core.model.character
{
	public class Character
	{
		public CharacterStaticModel Template { get; protected set; }
		
		public CharacterDynamicModel Data { get; private set; }
		
		protected Dictionary<string, LevelingStaticModel> leveling;
		
		public string Id
		{
			get { return Data.id; }
		}

		public string staticId
		{
			get { return Template.id; }
		}
		
		public int Level
		{
			get { return Data.level; }
			set { Data.level = value;  }
		}

		public string TemplateId
		{
			get { return  Template.id; }
		}
		
		public int ExperiencePoints
		{
			get { return Data.xp; }
			set { Data.xp = value; }
		}
		
		public int Fragments
		{
			get { return Data.fragments; }
			set { Data.fragments = value; }
		}

		public int HealthPoints
		{
			get { return Data.current_health; }
			set { Data.current_health = value; }
		}
		
		public string Name
		{
			get { return Template.name;  }
		}

		public int Rarity
		{
			get { return Template.rarity; }
		}

		public int MaxLevel
		{
			get { return Template.max_level; }
		}

		public string[] InventoriesIDs
		{
			get { return Data.inventories; }
		}
        
		public Character EvolutionTarget { get; set; }
		
		protected Dictionary<string, Inventory> inventories = new Dictionary<string, Inventory>();
		
		public List<Item> equipedItems = new List<Item>();

		protected StatsCollection statsCollection;
		
		protected IStat HP;
		
		protected IStat MAX_HP;
		
		public Character(CharacterStaticModel template, CharacterDynamicModel data,
			Dictionary<string, LevelingStaticModel> leveling, Dictionary<string, Inventory> inventories)
		{
			this.Template = template;
			this.Data = data;
			this.leveling = leveling;

			if (leveling != null && leveling.ContainsKey(template.hp_curve))
			{
				MAX_HP = new Stat(StatType.MAX_HP, CalculateStatValue(template.HP, leveling[template.hp_curve].Curve));
			}
			else
			{
				// Without leveling data or a matching curve, MAX_HP is the upper HP limit, entry
				// 1.
				MAX_HP = new Stat(StatType.MAX_HP, template.HP[1]);
			}
			
			// MAX_HP is computed only here, so later Level changes do not alter it in this class.
			HP = new Stat(StatType.HP, MAX_HP.GetCurrentValue());

			statsCollection = new StatsCollection(new[]{ MAX_HP, HP });
            this.inventories = inventories;
            
            SetupStats();
            EquipAllItems();
		}

		/// <summary>
		/// statLimits holds the minimum at 0 and the maximum at 1. The level picks a curve point by
		/// integer scaling, and the result is rounded up. For example, limits [100, 500], a
		/// 10-point curve, level 5 and max_level 20 give index 5*10/20 = 2; with curve[2] = 0.25
		/// the result is ceil(100 + 400*0.25) = 200. At max_level the index is clamped to the last
		/// point.
		/// </summary>
		protected float CalculateStatValue(int[] statLimits, float[] curve)
		{
			float min = statLimits[0];
			float max = statLimits[1];
			int i = Mathf.Clamp(Data.level * curve.Length / Template.max_level, 0, curve.Length - 1);
			float result = (float)Math.Ceiling(min + (max - min) * curve[i]);
			return result;
		}
		
		/// <summary>
		/// Hook for subclasses, called in the constructor after the base stats exist and before any
		/// items are equipped.
		/// </summary>
		public virtual void SetupStats()
		{
			
		}

		protected void EquipAllItems()
		{
			// A copy is iterated because unequipping removes entries from equipedItems.
			UnEquipItems(equipedItems.ToArray());
			
			foreach (var inventory in inventories.Values)
			{
				if(inventory.IsOwnerAffected)
					EquipItems(inventory.GetItems().ToArray());
			}
		}

		public IStat GetStat(StatType type)
		{
			return statsCollection.GetStat(type);
		}
		
		public float GetStatValue(StatType type)
		{
			return statsCollection.GetStat(type).GetCurrentValue();
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", Id, TemplateId);
		}
		
		public void EquipItems(params Item[] storedItems)
		{
			foreach(var item in storedItems)
				EquipItem(item);
		}

		public void EquipItem(Item item)
		{
			if (item.IsNull())
			{
				Debug.LogWarning("#Item# trying to add null item");
				return;
			}
				
			 statsCollection.AddModifierList(item.Modifiers);
			 equipedItems.Add(item);
		}

		/// <summary>
		/// Unequipping an item that is not in equipedItems only logs an error. An item equipped
		/// twice is listed twice, and each call removes one entry.
		/// </summary>
		public void UnEquipitem(Item item)
		{
			if (equipedItems.Contains(item))
			{
				statsCollection.RemoveModifierList(item.Modifiers);
				equipedItems.Remove(item);
			}
			else
			{
				Debug.LogError("#Item# trying to delete unequiped item");
			}
		}

		public void UnEquipItems(List<Item> items)
		{
			foreach (var item in items)
			{
				UnEquipitem(item);	
			}
		}

		public void UnEquipItems(params Item[] items)
		{
			foreach (var item in items)
			{
				UnEquipitem(item);	
			}
		}

		protected Inventory GetInventoryByTemplate(string inventoryTemplateID)
		{
			Inventory result = null;
			inventories.TryGetValue(inventoryTemplateID, out result);
			return result;
		}
	}
}
