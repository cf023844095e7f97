/*
 * Each JSON-facing dictionary property pairs with a protected backing field created empty. Its
 * setter hands incoming entries to _jsonSystem.PopulateDictionary, so a reply updates the same
 * dictionary objects that the getters, key views and lookups read. The Get methods return null for
 * a null or unknown id through Find, and the Remove methods only delete from the local dictionary.
 * The main character is stored among the characters under MAIN_CHARACTER_PREFIX plus id_user, so
 * GetMainCharacter and the Characters listing depend on id_user.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase.user;
using zaltanix.coreserver.friends;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace zaltanix.corebase
{
	/// <summary>
	/// The user (a UserModel, so "player" and "dynamicData" of a reply fill the same object) and
	/// what the server keeps for them, by id. The dictionaries take the "dynamicData" JSON of the
	/// replies: entries are merged into the live ones, a null leaves them as they are.
	/// </summary>
	public class GameDynamicModel<TPlayer, TCharacter, TItem, TBuilding, TInventory, TProgress, TQuest, TQuestGroup,
		TStatistics, TInbox, TSale, TIncrementalSale, TFriend, TSuggestedFriend>
		: UserModel, IGameDynamicModel
		where TPlayer : PlayerDynamicModel
		where TCharacter : CharacterDynamicModel
		where TItem : ItemDynamicModel
		where TBuilding : BuildingDynamicModel
		where TInventory : InventoryDynamicModel
		where TProgress : ProgressDynamicModel
		where TQuest : QuestDynamicModel
		where TQuestGroup : QuestGroupDynamicModel
		where TStatistics : StatisticsDynamicModel
		where TInbox : InBoxModel, new()
		where TSale : SaleDynamicModel
		where TIncrementalSale : IncrementalSaleDynamicModel
		where TFriend : FriendModel
		where TSuggestedFriend : SuggestedFriendsModel
	{
		/// <summary>
		/// Joined with id_user to form the main character's key: a user id of "42" gives
		/// "MAIN_PLAYER-42".
		/// </summary>
		public const string MAIN_CHARACTER_PREFIX = "MAIN_PLAYER-";

		/// <summary>
		/// Created here, so every getter and lookup works on an empty dictionary before the first
		/// reply.
		/// </summary>
		protected Dictionary<string, TBuilding> _buildings = new Dictionary<string, TBuilding>();

		/// <summary>
		/// The same attribute pair repeats on each merged dictionary below; only friends differs,
		/// using Replace.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TBuilding> buildings { set { _jsonSystem.PopulateDictionary(_buildings, value); } get { return _buildings; } }

		protected Dictionary<string, TItem> _items = new Dictionary<string, TItem>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TItem> items { set { _jsonSystem.PopulateDictionary(_items, value); } get { return _items; } }

		/// <summary>
		/// Keyed by inventory id; GetInventoryByTemplateId searches the values by templateId
		/// instead.
		/// </summary>
		protected Dictionary<string, TInventory> _inventories = new Dictionary<string, TInventory>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TInventory> inventories { set { _jsonSystem.PopulateDictionary(_inventories, value); } get { return _inventories; } }

		/// <summary>
		/// Holds the main character too; Characters filters it out, but GetCharacter returns it
		/// like any other.
		/// </summary>
		protected Dictionary<string, TCharacter> _characters = new Dictionary<string, TCharacter>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TCharacter> characters { set { _jsonSystem.PopulateDictionary(_characters, value); } get { return _characters; } }

		protected Dictionary<string, TPlayer> _players = new Dictionary<string, TPlayer>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TPlayer> players { set { _jsonSystem.PopulateDictionary(_players, value); } get { return _players; } }

		/// <summary>
		/// Keyed by progress id; GetProgressByTemplateId scans the values rather than using the
		/// key.
		/// </summary>
		protected Dictionary<string, TProgress> _progress = new Dictionary<string, TProgress>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TProgress> progress { set { _jsonSystem.PopulateDictionary(_progress, value); } get { return _progress; } }

		protected Dictionary<string, TQuest> _quests = new Dictionary<string, TQuest>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TQuest> quests { set { _jsonSystem.PopulateDictionary(_quests, value); } get { return _quests; } }

		protected Dictionary<string, TQuestGroup> _questGroups = new Dictionary<string, TQuestGroup>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TQuestGroup> questGroups { set { _jsonSystem.PopulateDictionary(_questGroups, value); } get { return _questGroups; } }

		protected Dictionary<string, TStatistics> _statistics = new Dictionary<string, TStatistics>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TStatistics> statistics { set { _jsonSystem.PopulateDictionary(_statistics, value); } get { return _statistics; } }

		protected Dictionary<string, TSale> _sales = new Dictionary<string, TSale>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TSale> sales { set { _jsonSystem.PopulateDictionary(_sales, value); } get { return _sales; } }

		protected Dictionary<string, TIncrementalSale> _incrementalSales = new Dictionary<string, TIncrementalSale>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TIncrementalSale> incrementalSales { set { _jsonSystem.PopulateDictionary(_incrementalSales, value); } get { return _incrementalSales; } }

		/// <summary>
		/// The same model kind lives in two independent dictionaries; each Get and Remove touches
		/// only its own, so removing a player chest leaves a free chest with that id.
		/// </summary>
		protected Dictionary<string, ChestDynamicModel> _playerChests = new Dictionary<string, ChestDynamicModel>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, ChestDynamicModel> playerChests { set { _jsonSystem.PopulateDictionary(_playerChests, value); } get { return _playerChests; } }

		protected Dictionary<string, ChestDynamicModel> _freeChests = new Dictionary<string, ChestDynamicModel>();

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, ChestDynamicModel> freeChests { set { _jsonSystem.PopulateDictionary(_freeChests, value); } get { return _freeChests; } }

		/// <summary>
		/// The friends setter swaps this field, so a dictionary taken from friends before a reply
		/// still holds the old list.
		/// </summary>
		protected Dictionary<string, TFriend> _friends = new Dictionary<string, TFriend>();

		// a reply's friends are the whole list: those it leaves out are no longer friends
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace, NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<string, TFriend> friends { set { _friends = value; } get { return _friends; } }

		/// <summary>
		/// The new() constraint on TInbox is what lets this field start with an instance; GetInbox
		/// returns whatever it holds.
		/// </summary>
		public TInbox inbox = new TInbox();

		/// <summary>
		/// Key views are live: they follow later merges and removals, and a Remove call while one
		/// is being enumerated throws.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<string> Buildings
		{
			get { return _buildings.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Items
		{
			get { return _items.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Inventories
		{
			get { return _inventories.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Players
		{
			get { return _players.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Sales
		{
			get { return _sales.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> IncrementalSales
		{
			get { return _incrementalSales.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> PlayerChests
		{
			get { return _playerChests.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> FreeChests
		{
			get { return _freeChests.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Friends
		{
			get { return _friends.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> Quests
		{
			get { return _quests.Keys; }
		}

		[JsonIgnore]
		public IEnumerable<string> QuestGroups
		{
			get { return _questGroups.Keys; }
		}

		// every character but the user's main one
		[JsonIgnore]
		public IEnumerable<string> Characters
		{
			// An iterator: the filter runs each time the sequence is enumerated, so id_user is
			// read then, not when the property is read.
			get
			{
				foreach (string id in _characters.Keys)
				{
					if (id != MainCharacterId)
					{
						yield return id;
					}
				}
			}
		}

		/// <summary>
		/// Recomputed on each use from id_user, so it follows a change of user id.
		/// </summary>
		private string MainCharacterId
		{
			get { return MAIN_CHARACTER_PREFIX + id_user; }
		}

		/// <summary>
		/// Returns the base type BuildingDynamicModel, so callers that need TBuilding must cast.
		/// </summary>
		public BuildingDynamicModel GetBuilding(string id)
		{
			return Find(_buildings, id);
		}

		public ItemDynamicModel GetItem(string id)
		{
			return Find(_items, id);
		}

		/// <summary>
		/// Removing an absent id does nothing; Dictionary.Remove returns false, which is discarded.
		/// </summary>
		public void RemoveItem(string id)
		{
			_items.Remove(id);
		}

		public InventoryDynamicModel GetInventory(string id)
		{
			return Find(_inventories, id);
		}

		/// <summary>
		/// A linear scan that returns the first inventory with that template; with several matches,
		/// which one comes first is not defined, since Dictionary does not guarantee its order.
		/// </summary>
		public InventoryDynamicModel GetInventoryByTemplateId(string templateId)
		{
			foreach (TInventory inventory in _inventories.Values)
			{
				if (inventory.templateId == templateId)
				{
					return inventory;
				}
			}
			return null;
		}

		public CharacterDynamicModel GetCharacter(string id)
		{
			return Find(_characters, id);
		}

		/// <summary>
		/// Null when the characters hold no entry under MainCharacterId.
		/// </summary>
		public CharacterDynamicModel GetMainCharacter()
		{
			return Find(_characters, MainCharacterId);
		}

		public PlayerDynamicModel GetPlayer(string id)
		{
			return Find(_players, id);
		}

		public IncrementalSaleDynamicModel GetIncrementalSale(string id)
		{
			return Find(_incrementalSales, id);
		}

		public ChestDynamicModel GetPlayerChest(string id)
		{
			return Find(_playerChests, id);
		}

		public ChestDynamicModel GetFreeChest(string id)
		{
			return Find(_freeChests, id);
		}

		public void RemovePlayerChest(string id)
		{
			_playerChests.Remove(id);
		}

		public void RemoveFreeChest(string id)
		{
			_freeChests.Remove(id);
		}

		public StatisticsDynamicModel GetStatistic(string id)
		{
			return Find(_statistics, id);
		}

		/// <summary>
		/// Same scan as GetInventoryByTemplateId, with the same first-match rule.
		/// </summary>
		public ProgressDynamicModel GetProgressByTemplateId(string templateId)
		{
			foreach (TProgress progress in _progress.Values)
			{
				if (progress.templateId == templateId)
				{
					return progress;
				}
			}
			return null;
		}

		public InBoxModel GetInbox()
		{
			return inbox;
		}

		/// <summary>
		/// The public version returns the typed TQuestGroup; the explicit one below widens it for
		/// IGameDynamicModel callers.
		/// </summary>
		public TQuestGroup GetQuestGroup(string id)
		{
			return Find(_questGroups, id);
		}

		public QuestDynamicModel GetQuest(string id)
		{
			return Find(_quests, id);
		}

		/// <summary>
		/// The explicit implementation lets the class keep the typed public GetQuestGroup while
		/// still meeting the interface's base-typed signature.
		/// </summary>
		QuestGroupDynamicModel IGameDynamicModel.GetQuestGroup(string id)
		{
			return GetQuestGroup(id);
		}

		/// <summary>
		/// Reads whatever dictionary the last friends assignment left, since that setter swaps the
		/// field.
		/// </summary>
		public FriendModel GetFriend(string id)
		{
			return Find(_friends, id);
		}

		public SaleDynamicModel GetSale(string id)
		{
			return Find(_sales, id);
		}

		/// <summary>
		/// Only the local dictionary changes; nothing here tells the server.
		/// </summary>
		public void RemoveSale(string id)
		{
			_sales.Remove(id);
		}

		/// <summary>
		/// The where T : class constraint allows returning null, and checking id for null first
		/// avoids the ArgumentNullException that TryGetValue throws for a null key.
		/// </summary>
		private static T Find<T>(Dictionary<string, T> dictionary, string id) where T : class
		{
			T model;
			if (id == null || !dictionary.TryGetValue(id, out model))
			{
				return null;
			}
			return model;
		}
	}
}
