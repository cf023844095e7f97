using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace zaltanix.resources
{
	/// <summary>
	/// The amounts of resources a player holds, and what they are worth in the premium resource.
	/// The definitions come from the resources data: a map of resource id to { "premium": bool,
	/// "units_per_premium": int }, where units_per_premium is how many units of that resource (or
	/// seconds, for the "time" entry) one premium unit buys. A resource without it cannot be bought
	/// with premium.
	/// </summary>
	public class ResourcesWarehouse
	{
		public const string NONE = "none";

		private readonly Dictionary<string, int> _amounts = new Dictionary<string, int>();

		private readonly Dictionary<string, int> _unitsPerPremium = new Dictionary<string, int>();

		private string _premiumId;

		public void Init(string json)
		{
			_unitsPerPremium.Clear();
			_premiumId = null;
			foreach (JProperty resource in JObject.Parse(json).Properties())
			{
				JToken definition = resource.Value;
				if ((bool?)definition["premium"] == true)
				{
					_premiumId = resource.Name;
				}
				int unitsPerPremium = (int?)definition["units_per_premium"] ?? 0;
				if (unitsPerPremium > 0)
				{
					_unitsPerPremium[resource.Name] = unitsPerPremium;
				}
			}
		}

		public int Get(string id)
		{
			int amount;
			return id != null && _amounts.TryGetValue(id, out amount) ? amount : 0;
		}

		public void Set(string id, double amount)
		{
			_amounts[id] = (int)amount;
		}

		public void Store(string id, int amount)
		{
			_amounts[id] = Get(id) + amount;
		}

		/// <summary>
		/// Takes amount away; false, and nothing taken, when less is held.
		/// </summary>
		public bool Spend(string id, int amount)
		{
			if (Get(id) < amount)
			{
				return false;
			}
			_amounts[id] = Get(id) - amount;
			return true;
		}

		public string GetPremiumId()
		{
			return _premiumId;
		}

		public int GetPremium()
		{
			return Get(_premiumId);
		}

		/// <summary>
		/// The premium that buys amount of the resource id (or amount seconds, for "time"): one
		/// premium unit for every units_per_premium started. The premium resource is worth itself;
		/// int.MaxValue when the resource cannot be bought with premium.
		/// </summary>
		public int CalculateConversionToPremium(string id, int amount)
		{
			if (amount <= 0 || id == NONE)
			{
				return 0;
			}
			if (id == _premiumId)
			{
				return amount;
			}
			int unitsPerPremium;
			if (id == null || !_unitsPerPremium.TryGetValue(id, out unitsPerPremium))
			{
				return int.MaxValue;
			}
			return (int)Math.Ceiling((double)amount / unitsPerPremium);
		}
	}
}
