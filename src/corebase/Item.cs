/*
 * Init must run first, because every property reads through Template or Data and dereferences null
 * until then. Id and Quantity write through to the saved data. TemplateId, Type and DescriptionKey
 * only read the template. Categories and modifiers are derived from the template once, in Init.
 */
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;

namespace zaltanix.corebase
{
	/// <summary>
	/// An item the user owns: its kind (Template), its data and the stat modifiers it gives.
	/// </summary>
	public class Item : IModel
	{
		public ItemStaticModel Template { get; protected set; }

		public ItemDynamicModel Data { get; protected set; }

		public ItemCategory[] Categories { get; protected set; }

		public IEnumerable<StatModifier> Modifiers
		{
			get { return _modifiers; }
		}

		private readonly List<StatModifier> _modifiers = new List<StatModifier>();

		public string Id
		{
			get { return Data.id; }
			set { Data.id = value; }
		}

		public string TemplateId
		{
			get { return Template.id; }
		}

		public int Quantity
		{
			get { return Data.quantity; }
			set { Data.quantity = value; }
		}

		public string Type
		{
			get { return Template.type; }
		}

		public string DescriptionKey
		{
			get { return Template.description; }
		}

		public void Init(ItemStaticModel template, ItemDynamicModel data)
		{
			Template = template;
			Data = data;
			Categories = EnumBaseType.Parse<ItemCategory, ItemCategory>(template.categories);

			// Clearing first makes a repeated Init replace the modifiers instead of appending to
			// them.
			_modifiers.Clear();
			StatModifierFactory modifierFactory = new StatModifierFactory();
			foreach (KeyValuePair<string, string> modifier in template.modifiers)
			{
				// Each key names a stat, and its value is the modifier text, for example "*1.5".
				StatType statType = EnumBaseType.Parse<StatType>(modifier.Key);
				_modifiers.Add(modifierFactory.Parse(modifier.Value, statType, false));
			}
		}
	}
}
