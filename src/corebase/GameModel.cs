/*
 * Holds the game's static definitions in string-keyed dictionaries, one per kind of template, and
 * keeps per-slot inventory state for items. GameStaticModel is filled either by its Set methods or
 * by JSON population through UseBundleInCache. UseBundleInCache prefers a bundle text cached in
 * ObscuredPrefs, then falls back to a copy under Resources/Bundles, and uses either only when its
 * MD5 equals the expected crc. Lookups that miss report a critical analytics event and log an
 * error before returning a default. InventoryDynamicModel stores slots keyed by position, with
 * Slot.NullSlot as the not-found sentinel. Inventory combines those slots with a template, which
 * gives per-level size and per-slot categories, and with an item warehouse that resolves slot item
 * ids to Item objects; Init must run before any other Inventory member.
 */
using System;
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Lang;
using zaltanix.resources;
using zaltanix.coreserver;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;
using CodeStage.AntiCheat.ObscuredTypes;
using zaltanix.json;
using zaltanix.security;
using Zenject;

namespace zaltanix.corebase
{
	/// <summary>
	/// Generic registry of static definitions: each type parameter lets a game supply subclasses of
	/// the base template types, while the getters hand them back as the base types.
	/// </summary>
	public class GameStaticModel<TInApps, TInGames, TResources, TCharacters, TLeveling, TItems,
		TBuildings, TInventory, TConfig, TGachaSpin, TBundle, TArena, TQuest, TQuestGroup>
		: IGameStaticModel
		where TInApps : InAppStaticModel
		where TInGames : InGameStaticModel
		where TResources : ResourceStaticModel
		where TCharacters : CharacterStaticModel
		where TLeveling : LevelingStaticModel
		where TItems : ItemStaticModel
		where TBuildings : BuildingStaticModel
		where TInventory : InventoryStaticModel
		where TConfig : ConfigurationStaticModel
		where TGachaSpin : GachaSpinStaticModel
		where TBundle : BundleModel
		where TArena : ArenaStaticModel
		where TQuest : Zaltanix.Core.Game.Base.Model.Quests.QuestStaticModel
		where TQuestGroup : QuestGroupStaticModel
	{
		/// <summary>
		/// Injected by Zenject after construction, so none of these are usable from a constructor.
		/// _jsonSystem parses and writes bundle JSON, _security computes the MD5 that is checked
		/// against crc values, and _analyticsProvider receives missing-definition events.
		/// </summary>
		[Inject] IJsonSystem _jsonSystem;
		[Inject] CoreServerSettings settings;
		[Inject] ISecuritySigner _security;
		[Inject] IAnalyticsProvider _analyticsProvider;

		/// <summary>
		/// Persisted through ObscuredPrefs under a fixed key, so it survives restarts; it is read
		/// on every missing-definition report to tag the message.
		/// </summary>
		public string LocalUserId
		{
			get{ return ObscuredPrefs.GetString("lpid"); }
			set{ ObscuredPrefs.SetString("lpid", value);}
		}

		/// <summary>
		/// The three cache properties together describe the last bundle that was applied
		/// successfully: its name, its crc and its full JSON text. They are written only by
		/// SetAndSave and read by UseBundleInCache.
		/// </summary>
		protected string cacheBundleName
		{
			get { return ObscuredPrefs.GetString("gdbn");  }
			set {ObscuredPrefs.SetString("gdbn", value); }
		}

		protected string cacheBundleCrc
		{
			get { return ObscuredPrefs.GetString("gdc"); }
			set { ObscuredPrefs.SetString("gdc", value); }
		}

		protected string cacheBundleContent
		{
			get { return ObscuredPrefs.GetString("gdf");}
			set { ObscuredPrefs.SetString("gdf", value); }
		}

		/// <summary>
		/// Keys are definition ids and values are the template objects; crcList maps an id to a crc
		/// string and is read through GetCrc.
		/// </summary>
		public Dictionary<string, string> crcList = new Dictionary<string, string>();
		public Dictionary<string, TInApps> inApps = new Dictionary<string, TInApps>();
		public Dictionary<string, TInGames> inGames = new Dictionary<string, TInGames>();
		public Dictionary<string, TResources> resources = new Dictionary<string, TResources>();
		public Dictionary<string, TCharacters> characters = new Dictionary<string, TCharacters>();
		/// <summary>
		/// Typed to the base class, unlike its neighbours, so GetLeveling can return it directly as
		/// Dictionary&lt;string, LevelingStaticModel&gt;.
		/// </summary>
		public Dictionary<string, LevelingStaticModel> leveling = new Dictionary<string, LevelingStaticModel>();
		public Dictionary<string, TItems> items = new Dictionary<string, TItems>();
		public Dictionary<string, TBuildings> buildings = new Dictionary<string, TBuildings>();
		public Dictionary<string, TInventory> inventories = new Dictionary<string, TInventory>();
		public Dictionary<string, TConfig> config = new Dictionary<string, TConfig>();
		public Dictionary<string, TGachaSpin> spins = new Dictionary<string, TGachaSpin>();
		public Dictionary<string, TBundle> bundles = new Dictionary<string, TBundle>();
		public Dictionary<string, TArena> arenas = new Dictionary<string, TArena>();
		public Dictionary<string, TQuestGroup> questGroups = new Dictionary<string, TQuestGroup>();
		public Dictionary<string, TQuest> quests = new Dictionary<string, TQuest>();
		public Dictionary<string, ChestStaticModel> chests = new Dictionary<string, ChestStaticModel>();

		/// <summary>
		/// Empties every dictionary field but leaves LocalUserId and the prefs-backed bundle cache
		/// untouched, so a later UseBundleInCache can still reload from the cache.
		/// </summary>
		public void Clear()
		{
			crcList.Clear();
			inApps.Clear();
			inGames.Clear();
			resources.Clear();
			characters.Clear();
			leveling.Clear();
			items.Clear();
			buildings.Clear();
			inventories.Clear();
			config.Clear();
			spins.Clear();
			bundles.Clear();
			arenas.Clear();
			questGroups.Clear();
			quests.Clear();
			chests.Clear();
		}

		/// <summary>
		/// The key-list properties are excluded from JSON so only the dictionaries round-trip. Each
		/// returns a live view of its dictionary's keys, which reflects later changes and can't be
		/// enumerated while the dictionary is being modified.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Crcs
		{
			get{return crcList.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> InApps
		{
			get{return inApps.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> InGames
		{
			get{return inGames.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Resources
		{
			get{return resources.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Characters
		{
			get{return characters.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Levelings
		{
			get{return leveling.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Items
		{
			get{return items.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Buildings
		{
			get{return buildings.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Inventories
		{
			get{return inventories.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Configurations
		{
			get{return config.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> GachaSpins
		{
			get{return spins.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Bundles
		{
			get{return bundles.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Arenas
		{
			get{return arenas.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> QuestGroups
		{
			get{return questGroups.Keys;}
		}

		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Quests
		{
			get{return quests.Keys;}
		}
		
		[Newtonsoft.Json.JsonIgnore]
		public IEnumerable<string> Chests
		{
			get{return chests.Keys;}
		}

		/// <summary>
		/// Each Get method follows one pattern: TryGetValue, and on a miss report the kind and id
		/// through SendMissingDefinitionError and return a default, here the empty string rather
		/// than null. Nothing is thrown for a missing id, so callers must handle the default.
		/// </summary>
		public string GetCrc(string id)
		{
			string result;
			if (!crcList.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Crc", id);
				return string.Empty;
			}
			return result;
		}

		public InAppStaticModel GetInApp(string id)
		{
			TInApps result;
			if (!inApps.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("InApp", id);
				return null;
			}
			return result;
		}

		public InGameStaticModel GetInGame(string id)
		{
			TInGames result;
			if (!inGames.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("InGame", id);
					return null;
			}
			return result;
		}

		public ResourceStaticModel GetResource(string id)
		{
			TResources result;
			if(!resources.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Resource", id);
				return null;
			}
			return result;
		}

		public CharacterStaticModel GetCharacter(string id)
		{
			TCharacters result;
			if(!characters.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Character", id);
				return null;
			}
			return result;
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so changes made by callers alter the model.
		/// </summary>
		public Dictionary<string, LevelingStaticModel> GetLeveling()
		{
			return leveling;
		}

		public ItemStaticModel GetItem(string id)
		{
			TItems result;
			if(!items.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Item", id);
				return null;
			}
			return result;
		}

		public BuildingStaticModel GetBuilding(string id)
		{
			TBuildings result;
			if(!buildings.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Building", id);
				return null;
			}
			return result;
		}

		public InventoryStaticModel GetInventory(string id)
		{
			TInventory result;
			if(!inventories.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Inventory", id);
				return null;
			}
			return result;
		}

		/// <summary>
		/// Configuration is a single entry stored under the fixed id "config"; any other entries in
		/// the dictionary are ignored here.
		/// </summary>
		public ConfigurationStaticModel GetConfiguration()
		{
			TConfig result;
			if (!config.TryGetValue("config", out result))
			{
				SendMissingDefinitionError("Configuration", "config");
				return null;
			}
			return result;
		}

		public GachaSpinStaticModel GetGachaSpin(string id)
		{
			TGachaSpin  result;
			if (!spins.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Spin", id);
				return null;
			}
			return result;
		}

		public BundleModel GetBundleModel(string id)
		{
			TBundle result;
			if (!bundles.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Bundle", id);
				return null;
			}
			return result;
		}

		public ArenaStaticModel GetArena(string id)
		{
			TArena result;
			if (!arenas.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Arena", id);
				return null;
			}
			return result;
		}

		public QuestGroupStaticModel GetQuestGroup(string id)
		{
			TQuestGroup result;
			if (!questGroups.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("QuestGroup", id);
				return null;
			}
			return result;
		}

		public Zaltanix.Core.Game.Base.Model.Quests.QuestStaticModel GetQuest(string id)
		{
			TQuest result;
			if (!quests.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Quest", id);
				return null;
			}
			return result;
		}
		
		public ChestStaticModel GetChest(string id)
		{
			ChestStaticModel result;
			if (!chests.TryGetValue(id, out result))
			{
				SendMissingDefinitionError("Chest", id);
				return null;
			}
			return result;
		}

		/// <summary>
		/// Copies the values into an array sized to the count, in the dictionary's enumeration
		/// order; an empty dictionary gives an empty array, not null.
		/// </summary>
		public ResourceStaticModel[] GetResourcesArray()
		{
			ResourceStaticModel[] array = new ResourceStaticModel[this.resources.Count];
			int num = 0;
			foreach (var current in this.resources.Values)
			{
				array[num] = current;
				num++;
			}
			return array;
		}

		/// <summary>
		/// Returns the id field of the first resource in enumeration order whose premium flag is
		/// set, or null when none is; if several are premium, dictionary order decides which one is
		/// returned.
		/// </summary>
		public string GetPremiumResourceId()
		{
			foreach (var current in resources)
			{
				ResourceStaticModel staticModel = current.Value;
				if (staticModel.premium)
				{
					return staticModel.id;
				}
			}

			return null;
		}

		/// <summary>
		/// Overwrites any existing crc for the id; every Set method below follows the same
		/// replace-on-duplicate rule.
		/// </summary>
		public void SetCrc(string id, string value)
		{
			crcList[id] = value;
		}

		/// <summary>
		/// The as cast stores null when the argument isn't an instance of the matching type
		/// parameter; a later Get for that id then returns null without reporting it as missing.
		/// </summary>
		public void SetInApp(string id, InAppStaticModel inApp)
		{
			inApps[id] = inApp as TInApps;
		}

		public void SetInGame(string id, InGameStaticModel inGame)
		{
			inGames[id] = inGame as TInGames;
		}

		public void SetResource(string id, ResourceStaticModel resource)
		{
			resources[id] = resource as TResources;
		}

		public void SetCharacter(string id, CharacterStaticModel character)
		{
			characters[id] = character as TCharacters;
		}

		public void SetLeveling(string id, LevelingStaticModel leveling)
		{
			this.leveling[id] = leveling as TLeveling;
		}

		public void SetItem(string id, ItemStaticModel item)
		{
			items[id] = item as TItems;
		}

		public void SetBuilding(string id, BuildingStaticModel building)
		{
			buildings[id] = building as TBuildings;
		}

		public void SetInventory(string id, InventoryStaticModel inventory)
		{
			inventories[id] = inventory as TInventory;
		}

		public void SetGachaSpin(string id,GachaSpinStaticModel gachaSpin)
		{
			spins[id] = gachaSpin as TGachaSpin;
		}

		public void SetArena(string id, ArenaStaticModel arena)
		{
			arenas[id] = arena as TArena;
		}

		public void SetQuestGroup(string id, QuestGroupStaticModel questGroup)
		{
			questGroups[id] = questGroup as TQuestGroup;
		}

		public void SetQuest(string id, Zaltanix.Core.Game.Base.Model.Quests.QuestStaticModel quest)
		{
			quests[id] = quest as TQuest;
		}
		
		/// <summary>
		/// Stored without a cast because chests are typed to ChestStaticModel itself.
		/// </summary>
		public void SetChest(string id, ChestStaticModel chest)
		{
			chests[id] = chest;
		}

		/// <summary>
		/// Each serializer writes one whole dictionary, keyed by id, through the injected JSON
		/// system.
		/// </summary>
		public string GetSerializedInAppData()
		{
			return _jsonSystem.SerializeObject(inApps);
		}

		public string GetSerializedInGameData()
		{
			return _jsonSystem.SerializeObject(inGames);
		}

		public string GetSerializedResourceData()
		{
			return _jsonSystem.SerializeObject(resources);
		}

		public string GetSerializedCharacterData()
		{
			return _jsonSystem.SerializeObject(characters);
		}

		public string GetSerializedLevelingData()
		{
			return _jsonSystem.SerializeObject(leveling);
		}

		public string GetSerializedItemData()
		{
			return _jsonSystem.SerializeObject(items);
		}

		public string GetSerializedBuildingData()
		{
			return _jsonSystem.SerializeObject(buildings);
		}

		public string GetSerializedInventoryData()
		{
			return _jsonSystem.SerializeObject(inventories);
		}

		public string GetSerializedConfigurationData()
		{
			return _jsonSystem.SerializeObject(config);
		}

		public string GetSerializedGachaSpinData()
		{
			return _jsonSystem.SerializeObject(spins);
		}

		public string GetSerializedArenaData()
		{
			return _jsonSystem.SerializeObject(arenas);
		}

		public string GetSerializedQuestGroupData()
		{
			return _jsonSystem.SerializeObject(questGroups);
		}

		public string GetSerializedQuestData()
		{
			return _jsonSystem.SerializeObject(quests);
		}

		public string GetSerializedChestData()
		{
			return _jsonSystem.SerializeObject(chests);
		}
		
		/// <summary>
		/// Builds one message from the kind, the id and LocalUserId, sends it as a critical
		/// MISSING_STATIC analytics event and also writes it to the Unity error log. It does not
		/// throw, so the caller's default return value is what the game receives.
		/// </summary>
		private void SendMissingDefinitionError(string elementType, string templateId)
		{
			string message = string.Format("Missing static of type {0} with id {1} and user id {2}", elementType, templateId, LocalUserId);
			ErrorEvent errorEvent = new ErrorEvent("MISSING_STATIC", ErrorEvent.ESeverity.Critical, message);
			_analyticsProvider.SendEvent(errorEvent);
			UnityEngine.Debug.LogError(message);
		}

		/// <summary>
		/// Tries two sources in order and returns true only when target was populated. The prefs
		/// cache is used only if the cached name and crc both equal the request and the MD5 of the
		/// cached text still equals crc. In that case the result of Set is returned as is, so a
		/// parse failure there returns false without trying Resources. Otherwise a TextAsset at
		/// Resources/Bundles/&lt;bundleName&gt; is tried, and a missing asset or an MD5 mismatch
		/// returns false.
		/// </summary>
		public bool UseBundleInCache(object target, string bundleName, string crc)
		{
			if (this.cacheBundleName == bundleName && this.cacheBundleCrc == crc)
			{
				string text = this.cacheBundleContent;
				// Rehashing the stored text means a cache entry whose name and crc match but whose
				// content differs is not used.
				if (_security.Md5(text) == crc)
				{
					UnityEngine.Debug.Log("Using GameData from cache! " + bundleName);
					return Set(target, text);
				}
				UnityEngine.Debug.Log(string.Concat(new string[]
				{
					"GameData cache file wrong CRC. Local=",
					_security.Md5(text),
					" Remote=",
					crc,
					" Requesting a new file."
				}));
			}
			UnityEngine.Debug.Log("Trying bundle data from resources " + bundleName);
			UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Bundles/"+bundleName) as UnityEngine.TextAsset;
			if (asset == null)
			{
				return false;
			}
			string resourcesText = asset.text;
			// A matching resources copy goes through SetAndSave, so it also replaces the prefs
			// cache and the next start takes the cache path.
			if (_security.Md5(resourcesText) == crc)
			{
				if (this.SetAndSave(target, bundleName, crc, resourcesText))
				{
					return true;
				}
				UnityEngine.Debug.LogError("Error populating bundle contents from resources, bad json or bad types in target.");
			}
			return false;
		}

		/// <summary>
		/// Populates the existing target object in place from JSON rather than creating a new one;
		/// any exception is logged and turned into false.
		/// </summary>
		protected bool Set(object target, string content)
		{
			try
			{
				_jsonSystem.PopulateObject(content, target);
				return true;
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD. " + ex);
				return false;
			}
		}

		/// <summary>
		/// Writes the three cache values only after Set succeeds, so content that fails to parse
		/// never replaces a working cache. The crc is stored as given, not recomputed, and
		/// UseBundleInCache checks it against the MD5 again on the next read.
		/// </summary>
		public bool SetAndSave(object target, string bundleName, string crc, string content)
		{
			if (Set(target, content))
			{
				this.cacheBundleName = bundleName;
				this.cacheBundleCrc = crc;
				this.cacheBundleContent = content;
				UnityEngine.Debug.Log("New game data used and saved for next boot ups " + bundleName);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Purchasable offer definition that grants up to three resource and amount pairs; a resource
	/// field set to "-" marks an unused pair.
	/// </summary>
	public class InAppStaticModel
	{
		public string id;
		public int pseudoprice;
		public string code;
		public string sku;
		public string resource1;
		public int amount1;
		public string resource2;
		public int amount2;
		public string resource3;
		public int amount3;
		public string gacha;
		public string event_name;
		public bool show_in_shop;
		public string featured;
		public string icon;
		public int category_id;
		public string[] fill_warehouses;

		/// <summary>
		/// Counts from the last pair down, so the highest-numbered resource that is not "-" decides
		/// the result. For resource1 = "gold", resource2 = "gems" and resource3 = "-", the first
		/// check fails and the second returns 2. Earlier pairs are not checked once a later one is
		/// set.
		/// </summary>
		public int GetResourcesCount()
		{
			if(resource3 != "-")
			{
				return 3;
			}

			if(resource2 != "-")
			{
				return 2;
			}

			if(resource1 != "-")
			{
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// The index is zero-based, with 0 to 2 mapping to resource1 to resource3; any other index
		/// gives null here and 0 from GetResourceAmount.
		/// </summary>
		public string GetResourceType(int index)
		{
			switch (index)
			{
				case 0: return resource1;
				case 1: return resource2;
				case 2: return resource3;
			}

			return null;

		}

		public int GetResourceAmount(int index)
		{
			switch (index)
			{
				case 0: return amount1;
				case 1: return amount2;
				case 2: return amount3;
			}
			return 0;
		}

		/// <summary>
		/// Linear search of fill_warehouses for an exact, case-sensitive match.
		/// </summary>
		public bool IsWarehouseFilled(string resourceName)
		{
			foreach (string fillWarehouse in fill_warehouses)
			{
				if (fillWarehouse == resourceName)
				{
					return true;
				}
			}

			return false;
		}
	}

	public class InGameStaticModel
	{
		public string id;
		public string code;
		public string resource;
		public int amount;
		public string result_resource;
		public int amount_result;
		public string gacha;
		public string event_name;
	}

	/// <summary>
	/// Saved state of one inventory: its id, template id, upgrade level and filled slots.
	/// </summary>
	public class InventoryDynamicModel
	{
		public string id;
		public string templateId;
		public int level;

		/// <summary>
		/// Replace makes the JSON reader build a fresh list and pass it to the setter; without it
		/// the reader would add to the copy returned by the getter, and the slots would never reach
		/// _slots. The getter returns a new list on every call, so editing that list changes
		/// nothing.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
		public List<Slot> slots
        {
			get
			{
				return new List<Slot>(_slots.Values);
			}
			// Rebuilds the dictionary from scratch; two slots with the same position make
			// Dictionary.Add throw ArgumentException, leaving _slots only partly filled.
			set
			{
				_slots.Clear();
				foreach (Slot slot in value)
				{
					_slots.Add(slot.position, slot);
				}
			}
		}
        
		/// <summary>
		/// Keyed by slot position, so there is at most one slot per position; internal so Inventory
		/// can enumerate it directly.
		/// </summary>
		internal Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();

		/// <summary>
		/// Returns the shared Slot.NullSlot, never null, when the position is empty; callers test
		/// for it by reference.
		/// </summary>
		public Slot GetSlotByPosition(int position)
		{
			Slot foundSlot = null;
			if (_slots.TryGetValue(position, out foundSlot))
			{
				return foundSlot;
			}
			return Slot.NullSlot;
		}

		/// <summary>
		/// Returns the first slot in enumeration order whose itemId matches, or Slot.NullSlot.
		/// </summary>
		public Slot GetSlotByItemId(string itemId)
		{
			foreach (Slot slot in _slots.Values)
			{
				if (slot.itemId == itemId)
				{
					return slot;
				}
			}
			return Slot.NullSlot;
		}

		/// <summary>
		/// Reuses the slot at the position when one exists and only replaces its item id; otherwise
		/// it creates a new slot at that position and adds it.
		/// </summary>
		public void SetSlot(int position, string itemId)
		{
			Slot slot = GetSlotByPosition(position);
			if (slot == Slot.NullSlot)
			{
				slot = new Slot();
				slot.position = position;
				_slots.Add(position, slot);
			}
			slot.itemId = itemId;
		}

		public void RemoveSlot(Slot slot)
		{
			RemoveSlot(slot.position);
		}

		/// <summary>
		/// Removing a position that holds no slot does nothing.
		/// </summary>
		public void RemoveSlot(int position)
		{
			if (_slots.ContainsKey(position))
			{
				_slots.Remove(position);
			}
		}

		/// <summary>
		/// A null or empty item id clears the position; any other value assigns it, creating the
		/// slot if needed.
		/// </summary>
		public void SetOrRemoveSlot(int position, string itemId)
		{
			if (string.IsNullOrEmpty(itemId))
			{
				RemoveSlot(position);
				return;
			}
			SetSlot(position, itemId);
		}

		public int Count()
		{
			return _slots.Count;
		}
    }
    
	/// <summary>
	/// One pairing of a position with an item id. NullSlot, with position -1 and an empty item id,
	/// is a single shared sentinel returned on misses. Code compares against it by reference, so a
	/// new Slot with the same values does not count as NullSlot.
	/// </summary>
	public class Slot
	{
		public static readonly Slot NullSlot = new Slot(-1, "");
       
		[Newtonsoft.Json.JsonProperty]
		public int position;

		[Newtonsoft.Json.JsonProperty]
		public string itemId;

		public Slot() : this(-1, "") { }

		/// <summary>
		/// Marked as the JSON constructor so deserialization passes position and itemId through it;
		/// the public parameterless constructor starts from the same -1 and empty values.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		internal Slot(int position, string itemId)
		{
			this.position = position;
			this.itemId = itemId;
		}
	}

	/// <summary>
	/// size and upgrade_cost are indexed by inventory level; slot_groups lists the category name
	/// for each slot position in order.
	/// </summary>
	public class InventoryStaticModel
	{
		public string id;
		public bool affect_owner;
		public int[] size;
		public string upgrade_resource;
		public int[] upgrade_cost;
		public string[] slot_groups;
	}

	/// <summary>
	/// Runtime view of one inventory. Slots hold only item ids, and the Item objects live in
	/// itemsWarehouse, which is queried on each access.
	/// </summary>
	public class Inventory : Zaltanix.Frameworks.MVC.IModel
	{
        
		public InventoryStaticModel Template { get; protected set; }

		public InventoryDynamicModel Data { get; protected set; }
        
		public string Id
		{
			get{ return this.Data.id; }
			set{ this.Data.id = value;}
		}

		public string TemplateId{ get { return Template.id; } }

		public bool IsOwnerAffected
		{
			get{ return Template.affect_owner;}
		}

		/// <summary>
		/// Capacity at the current level: with size = [4, 6, 8] and level 1 the result is 6. A
		/// level past the end of size throws IndexOutOfRangeException.
		/// </summary>
		public int Size
		{
			get { return Template.size[Data.level]; }
		}

		/// <summary>
		/// Cost read for the current level, using the same level index as Size.
		/// </summary>
		public int UpgradeCost
		{
			get { return Template.upgrade_cost[Data.level]; }
		}

		public int Level
		{
			get { return Data.level; }
		}

		public ItemCategory[] CategoriesAllowed { get; protected set; }

		protected Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Item> itemsWarehouse;
		protected IGameDynamicModel gameDynamicModel;

		/// <summary>
		/// Parameterless constructor for the injection container; an instance built this way has no
		/// template or data until Init is called.
		/// </summary>
		[Inject]
		public Inventory()
		{
		}

		public Inventory(
			InventoryStaticModel template, InventoryDynamicModel data, Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel
		) {
			this.Init(template, data, itemsWarehouse, gameDynamicModel);
		}
        
		/// <summary>
		/// Virtual so subclasses can extend setup. CategoriesAllowed is sized to the last entry of
		/// size, and positions past the end of slot_groups repeat its last category. For size = [2,
		/// 4] and groups parsed as [c0, c1], CategoriesAllowed becomes [c0, c1, c1, c1].
		/// </summary>
		public virtual void Init(InventoryStaticModel template, InventoryDynamicModel data, Zaltanix.Core.Game.Base.Warehouses.IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel)
		{
			this.itemsWarehouse = itemsWarehouse;
			this.gameDynamicModel = gameDynamicModel;
			this.Template = template;
			this.Data = data;

			int maxSlots = template.size[template.size.Length - 1];
			this.CategoriesAllowed = new ItemCategory[maxSlots];

			ItemCategory[] categories = EnumBaseType.Parse<ItemCategory, ItemCategory>(template.slot_groups);
			for (int i = 0; i < this.CategoriesAllowed.Length; i++)
			{
				if (i < categories.Length)
                {
					this.CategoriesAllowed[i] = categories[i];
				}
				else
                {
					this.CategoriesAllowed[i] = categories[categories.Length - 1];
                }
			}
		}
        
		/// <summary>
		/// Returns null for an empty position; otherwise returns whatever the warehouse Find gives
		/// for the slot's id.
		/// </summary>
		public Item GetItemBySlotPosition(int sourceSlotId)
		{
			Item found = null;
			Slot slot = Data.GetSlotByPosition(sourceSlotId);
			if(slot != Slot.NullSlot)
			{
				found = itemsWarehouse.Find(slot.itemId);
			}
			return found;
		}

		public void SetOrRemoveSlot(int sourceSlotId, string targetItemId)
		{
			Data.SetOrRemoveSlot(sourceSlotId, targetItemId);
		}

		/// <summary>
		/// True when at least one position within the current size accepts the item, either because
		/// it is empty or because it already holds the same template.
		/// </summary>
		public bool CanStoreItem(Item item)
		{
			int validSlot = FindFreeValidSlotForItem(item);
			if (validSlot > -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Scans positions from 0 upward and returns the first valid one, or -1 if none is valid.
		/// The bound is the smaller of Size and CategoriesAllowed.Length, so IsValidSlot never
		/// reads past the category array.
		/// </summary>
		private int FindFreeValidSlotForItem(Item item)
		{
			for (int i = 0; i < Math.Min(Size, CategoriesAllowed.Length); i++)
			{
				if (IsValidSlot(i, item))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A slot accepts an item when its category is ALL or appears in item.Categories, and the
		/// slot is either empty or already holds an item with the same template id, which allows
		/// stacking. slotIndex must be below CategoriesAllowed.Length, or the array read throws.
		/// </summary>
		public bool IsValidSlot(int slotIndex, Item item)
		{
			ItemCategory itemCategory = CategoriesAllowed[slotIndex];
			if (itemCategory == ItemCategory.ALL || Array.IndexOf(item.Categories, itemCategory) >= 0)
			{
				Item slotItem = GetItemBySlotPosition(slotIndex);
				if (slotItem == null)
				{
					return true;
				}
				else if(item.Template.id == slotItem.Template.id)
                {
					return true;
                }
				return false;
			}
			return false;
		}

		/// <summary>
		/// Searches all slots for an item with this template id. The first match with a positive
		/// quantity is returned at once; otherwise the last match seen with zero or lower quantity
		/// is returned, or null if there is no match. Matches are visited in the dictionary's
		/// enumeration order.
		/// </summary>
		public Item GetitemByTemplate(string templateName)
		{
			Item found = null;
			Item closeMatch = null;
			foreach(var slot in Data._slots.Values)
			{
				Item slotItem = itemsWarehouse.Find(slot.itemId);
				if(slotItem != null)
				{
					if(slotItem.Template.id == templateName)
                    {                        
                        if (slotItem.Quantity > 0)
                        {
							found = slotItem;
							break;
                        }
						else
                        {
							// Assign to closeMatch if no positive quantity was found
							closeMatch = slotItem;
						}
					}
				}
			}

			// Return the closeMatch if we didn't find a positive quantity item
			if(found == null)
            {
				return closeMatch;
            }

			return found;
		}

		public List<Item> GetItems()
		{
			List<Item> items = new List<Item>();
			foreach(var slot in Data._slots.Values)
			{
				Item slotItem = itemsWarehouse.Find(slot.itemId);
				if(slotItem != null)
				{
					items.Add(slotItem);
				}
			}

			return items;
		}

		/// <summary>
		/// Picks the first valid position and delegates to DoAddItemAtSlot; returns false when no
		/// position fits.
		/// </summary>
		public bool AddItem(Item item)
		{
			int validSlot = FindFreeValidSlotForItem(item);
			if (validSlot > -1)
			{
				return DoAddItemAtSlot(validSlot, item);
			}
			return false;
		}

		/// <summary>
		/// Checks the requested position's category and occupancy before adding.
		/// </summary>
		public bool AddItemAtSlot(int slotPosition, Item item)
		{
			if(IsValidSlot(slotPosition, item))
			{
				return DoAddItemAtSlot(slotPosition, item);
			}

			return false;
		}

		/// <summary>
		/// Adding an id that already sits in a slot fails. If any slot holds an item with the same
		/// template, the incoming item is merged into it rather than placed: its quantity is added,
		/// counting as at least 1, and slotPosition goes unused. For example, an existing stack of
		/// 3 plus an incoming item with quantity 0 gives 4. Only when no such item exists does the
		/// incoming item get its own slot.
		/// </summary>
		private bool DoAddItemAtSlot(int slotPosition, Item item)
		{
			if (Contains(item.Id))
			{
				return false;
			}

            Item matchingItem = GetitemByTemplate(item.TemplateId);

			if (matchingItem != null)
			{
				matchingItem.Quantity += Math.Max(item.Quantity, 1);
			}
			else
			{
				Data.SetSlot(slotPosition, item.Id);
			}

			return true;
		}

		/// <summary>
		/// The slot is read before Data.RemoveSlot because the lookup would return NullSlot
		/// afterwards and the item id would be lost. The item is then dropped from the warehouse
		/// and from the game's dynamic model, whereas Remove only clears the slot.
		/// </summary>
		public void RemoveSlot(int slotId)
		{
			Slot slot = Data.GetSlotByPosition(slotId);
			Data.RemoveSlot(slotId);
			itemsWarehouse.Unregister(slot.itemId);
			gameDynamicModel.RemoveItem(slot.itemId);
		}

		/// <summary>
		/// Removes the first slot that holds this item id and returns at once, which also avoids
		/// changing _slots during enumeration; such a change would make the next iteration throw.
		/// The item stays registered in the warehouse.
		/// </summary>
		public void Remove(Item craftItem)
		{
			foreach(Slot slot in this.Data._slots.Values)
			{
				if(slot.itemId == craftItem.Id)
				{
					this.Remove(slot);
					return;
				}
			}
		}

		public void Remove(Slot slot)
		{
			Data.RemoveSlot(slot);
		}

		/// <summary>
		/// Membership is tested by exact item id, not by template.
		/// </summary>
		public bool Contains(string itemId)
		{
			bool match = Data.GetSlotByItemId(itemId) != Slot.NullSlot;
			return match;
		}

		/// <summary>
		/// Resolves the item only if some slot references the id; otherwise returns null without
		/// querying the warehouse.
		/// </summary>
		public Item GetItemById(string itemId)
		{
			bool match = Data.GetSlotByItemId(itemId) != Slot.NullSlot;
			if(match)
			{
				return itemsWarehouse.Find(itemId);
			}
			return null;
		}
        
		/// <summary>
		/// Finds the position of this item's stack or of the item itself. When the inventory holds
		/// no item of the same template, the item is first registered in the warehouse under its
		/// id. Returns the item's own slot position when it is the stack or nothing matched, and
		/// otherwise the stack's position; a result of -1 from NullSlot means no slot references
		/// that id.
		/// </summary>
		public int GetSlotPostion(Item item)
		{
			Item sameItem = GetitemByTemplate(item.TemplateId);
			if(sameItem == null)
			{
				itemsWarehouse.Register(item.Id, item);
			}

			if (sameItem == null || sameItem.Id == item.Id)
            {
				return Data.GetSlotByItemId(item.Id).position;
			}
			else
			{
				return Data.GetSlotByItemId(sameItem.Id).position;
			}

		}
        /// <summary>
        /// Position of the slot holding this id, or -1 through NullSlot when no slot holds it.
        /// </summary>
        public int GetSlotPostion(string itemID)
        {
            return Data.GetSlotByItemId(itemID).position;
        }
	}
}
