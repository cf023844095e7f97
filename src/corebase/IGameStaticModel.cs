/*
 * Declares a string-keyed store of static game definitions. Most categories come as a matching
 * set: an enumerable of ids, a Get by id, a Set by id, and a GetSerialized...Data method that
 * returns the whole category as one string. CRC strings are stored per id alongside them, and
 * LocalUserId can be read and written. Clear takes no arguments, and the two bundle methods take a
 * target object, a bundle name and a crc and return a bool.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls;
using zaltanix.resources;
using zaltanix.core.model.character;
using zaltanix.buildings;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.corebase{
	public interface IGameStaticModel
	{
		string LocalUserId {get;set;}
		IEnumerable<string> Crcs{get;}
		IEnumerable<string> InApps{get;}
		IEnumerable<string> InGames{get;}
		IEnumerable<string> Resources{get;}
		IEnumerable<string> Characters{get;}
		IEnumerable<string> Levelings{get;}
		IEnumerable<string> Items{get;}
		IEnumerable<string> Buildings{get;}
		IEnumerable<string> Inventories{get;}
		IEnumerable<string> Configurations{get;}
		IEnumerable<string> GachaSpins {get;}
		IEnumerable<string> Bundles{get;}
		IEnumerable<string> Arenas {get;}
		IEnumerable<string> QuestGroups { get; }
		IEnumerable<string> Quests { get; }
		IEnumerable<string> Chests { get; }
		
		string GetCrc(string id);
		InAppStaticModel GetInApp(string id);
		InGameStaticModel GetInGame(string id);
		ResourceStaticModel GetResource(string id);
		CharacterStaticModel GetCharacter(string id);
		/// <summary>
		/// Unlike the other getters, leveling comes back as a single dictionary keyed by id.
		/// SetLeveling still adds entries one id at a time, so callers read the whole set but write
		/// single entries.
		/// </summary>
		Dictionary<string,LevelingStaticModel> GetLeveling();
		ItemStaticModel GetItem(string id);
		BuildingStaticModel GetBuilding(string id);
		InventoryStaticModel GetInventory(string id);
		/// <summary>
		/// Configuration has no id argument and no setter here, so callers get one object, although
		/// Configurations still lists ids.
		/// </summary>
		ConfigurationStaticModel GetConfiguration();
		GachaSpinStaticModel GetGachaSpin(string id);
		BundleModel GetBundleModel(string id);
		ArenaStaticModel GetArena(string id);
		QuestGroupStaticModel GetQuestGroup(string id);
		QuestStaticModel GetQuest(string id);
		ChestStaticModel GetChest(string id);
		
		ResourceStaticModel[] GetResourcesArray();
		string GetPremiumResourceId();

		void SetCrc(string id,string value);
		void SetInApp(string id,InAppStaticModel inApp);
		void SetInGame(string id,InGameStaticModel inGame);
		void SetResource(string id,ResourceStaticModel resource);
		void SetCharacter(string id,CharacterStaticModel character);
		void SetLeveling(string id,LevelingStaticModel leveling);
		void SetItem(string id,ItemStaticModel item);
		void SetBuilding(string id,BuildingStaticModel building);
		void SetInventory(string id,InventoryStaticModel inventory);
		void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin);
		void SetArena(string id,ArenaStaticModel arena);
		void SetQuestGroup(string id,QuestGroupStaticModel questGroup);
		void SetQuest(string id, QuestStaticModel quest);
		void SetChest(string id, ChestStaticModel chest);
		
		/// <summary>
		/// Serializers cover every category that has a setter, except CRCs, and also cover
		/// configuration; bundles have none.
		/// </summary>
		string GetSerializedInAppData();
		string GetSerializedInGameData();
		string GetSerializedResourceData();
		string GetSerializedCharacterData();
		string GetSerializedLevelingData();
		string GetSerializedItemData();
		string GetSerializedBuildingData();
		string GetSerializedInventoryData();
		string GetSerializedConfigurationData();
		string GetSerializedGachaSpinData();
		string GetSerializedArenaData();
		string GetSerializedQuestGroupData ();
		string GetSerializedQuestData ();
		string GetSerializedChestData ();
		
		void Clear();
		bool UseBundleInCache(object target,string bundleName,string crc);
		/// <summary>
		/// Takes the same arguments as UseBundleInCache plus the bundle content, and also reports
		/// its outcome as a bool.
		/// </summary>
		bool SetAndSave(object target,string bundleName,string crc,string content);
	}
}
