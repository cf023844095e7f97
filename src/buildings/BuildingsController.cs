using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using zaltanix.resources;

namespace zaltanix.buildings
{
	/// <summary>
	/// The rules of the city builder's buildings, on the templates (Init) and the player's buildings
	/// and resources, at the time given by UpdateTime (seconds).
	///
	/// A building is created at level -1 and built to level 0; each Build raises it one level. While
	/// it builds it holds one worker (the template's worker_required resource), given back when it
	/// finishes or is cancelled; a build of no duration finishes at once. Build costs are paid up
	/// front and given back on cancel. The instant operations need no worker and pay everything in
	/// the premium resource: the build time and the build costs converted by the resources
	/// (CalculateBuildPremiumCost); finishing a running build instantly pays its remaining time.
	/// The optional last argument of the operations is false for an operation that costs nothing.
	///
	/// Buildings other than the main one (main_building_id) need it built, to the level that their
	/// main_building_requeriment asks for the level they get, and there may be at most
	/// max_per_main_building_level of a kind for the main building's level.
	///
	/// Each method reports in lastOperation: errorCode (BuildingsNone when it went through) and the
	/// experience a finished level rewards.
	/// </summary>
	public class BuildingsController
	{
		private const double SECONDS_PER_HOUR = 3600;

		private const string TIME = "time";

		public ResourcesWarehouse resources;

		public string main_building_id;

		public BuildingOperation lastOperation = new BuildingOperation();

		private Dictionary<string, data.BuildingStaticModel> _templates = new Dictionary<string, data.BuildingStaticModel>();

		private readonly Dictionary<string, data.BuildingDynamicModel> _data = new Dictionary<string, data.BuildingDynamicModel>();

		private int _time;

		/// <summary>
		/// Takes the templates, a map of template id to BuildingStaticModel.
		/// </summary>
		public void Init(string json)
		{
			_templates = JsonConvert.DeserializeObject<Dictionary<string, data.BuildingStaticModel>>(json) ?? new Dictionary<string, data.BuildingStaticModel>();
		}

		public void UpdateTime(int time)
		{
			_time = time;
		}

		public data.BuildingStaticModel GetTemplate(string templateId)
		{
			data.BuildingStaticModel template;
			return templateId != null && _templates.TryGetValue(templateId, out template) ? template : null;
		}

		public data.BuildingDynamicModel GetData(string id)
		{
			data.BuildingDynamicModel building;
			return id != null && _data.TryGetValue(id, out building) ? building : null;
		}

		/// <summary>
		/// Takes a building the player already has, unless one of that id is known; answers the
		/// building kept.
		/// </summary>
		public data.BuildingDynamicModel SetData(BuildingDynamicModel building)
		{
			if (!_data.ContainsKey(building.id))
			{
				_data[building.id] = building as data.BuildingDynamicModel ?? JsonConvert.DeserializeObject<data.BuildingDynamicModel>(JsonConvert.SerializeObject(building));
			}
			return _data[building.id];
		}

		#region Building

		public bool Create(string id, string templateId, object charge = null)
		{
			Begin();
			if (Failed(CheckCreate(id, templateId)))
			{
				return false;
			}
			Building building = new Building(GetTemplate(templateId), new data.BuildingDynamicModel { id = id, templateId = templateId, level = -1 });
			if (Failed(CheckWorker(building)) || IsCharged(charge) && Failed(CheckCost(building, 0)))
			{
				return false;
			}
			if (IsCharged(charge))
			{
				Pay(building, 0, -1);
			}
			_data[id] = (data.BuildingDynamicModel)building.Data;
			StartBuild(building);
			return true;
		}

		/// <summary>
		/// Starts building the next level; the level argument is not read (callers pass either the
		/// level the building has or the one it gets).
		/// </summary>
		public bool Build(string id, int level, object charge = null)
		{
			Begin();
			Building building = Find(id);
			if (Failed(CheckUpgrade(building)) || Failed(CheckWorker(building)) || IsCharged(charge) && Failed(CheckCost(building, building.Level + 1)))
			{
				return false;
			}
			if (IsCharged(charge))
			{
				Pay(building, building.Level + 1, -1);
			}
			StartBuild(building);
			return true;
		}

		public bool CreateInstantly(string id, string templateId, object charge = null)
		{
			Begin();
			if (Failed(CheckCreate(id, templateId)))
			{
				return false;
			}
			Building building = new Building(GetTemplate(templateId), new data.BuildingDynamicModel { id = id, templateId = templateId, level = -1 });
			if (IsCharged(charge) && Failed(PayPremium(CalculateInstantCost(building, 0))))
			{
				return false;
			}
			_data[id] = (data.BuildingDynamicModel)building.Data;
			FinishLevel(building, false);
			return true;
		}

		public bool BuildInstantly(string id, int level, object charge = null)
		{
			Begin();
			Building building = Find(id);
			if (Failed(CheckUpgrade(building)) || IsCharged(charge) && Failed(PayPremium(CalculateInstantCost(building, building.Level + 1))))
			{
				return false;
			}
			FinishLevel(building, false);
			return true;
		}

		/// <summary>
		/// Finishes a build whose time is over.
		/// </summary>
		public bool FinishBuild(string id)
		{
			Begin();
			Building building = Find(id);
			if (Failed(CheckBuilding(building)) || Failed(CalculateRemainingTime(building) > 0 ? ErrorCodes.BuildingsInvalidTime : ErrorCodes.BuildingsNone))
			{
				return false;
			}
			FinishLevel(building, true);
			return true;
		}

		public bool FinishBuildInstantly(string id, object charge = null)
		{
			Begin();
			Building building = Find(id);
			if (Failed(CheckBuilding(building)) || IsCharged(charge) && Failed(PayPremium(resources.CalculateConversionToPremium(TIME, CalculateRemainingTime(building)))))
			{
				return false;
			}
			FinishLevel(building, true);
			return true;
		}

		/// <summary>
		/// Stops a build and gives its costs back; a building that was being created is removed.
		/// </summary>
		public bool CancelBuild(string id)
		{
			Begin();
			Building building = Find(id);
			if (Failed(CheckBuilding(building)))
			{
				return false;
			}
			Pay(building, building.Level + 1, 1);
			ReturnWorker(building);
			if (building.Level < 0)
			{
				_data.Remove(id);
			}
			else
			{
				building.Data.bIsBuilding = 0;
			}
			return true;
		}

		public bool CheckBuildCompletion(string id)
		{
			Building building = Find(id);
			return building != null && building.IsBuilding && CalculateRemainingTime(building) == 0;
		}

		/// <summary>
		/// The seconds left of the running build (0 when it does not build); the level argument is
		/// not read.
		/// </summary>
		public int CalculateBuildRemainingTime(string id, int level)
		{
			Building building = Find(id);
			return building == null ? 0 : CalculateRemainingTime(building);
		}

		/// <summary>
		/// The premium that BuildInstantly takes for the next level; the level argument is not read.
		/// </summary>
		public int CalculateBuildPremiumCost(string id, int level)
		{
			Building building = Find(id);
			return building == null ? 0 : CalculateInstantCost(building, building.Level + 1);
		}

		#endregion

		#region Production

		/// <summary>
		/// Production at unitsPerHour from startTime to worldTime.
		/// </summary>
		public static double CalculateRegularProduction(double unitsPerHour, int startTime, int worldTime)
		{
			return unitsPerHour * Math.Max(0, worldTime - startTime) / SECONDS_PER_HOUR;
		}

		/// <summary>
		/// What a boost of boostFactor adds to production at unitsPerHour from startTime to worldTime:
		/// boostFactor - 1 times the production of the part of the boost (boostDuration seconds from
		/// boostStartTime) that falls in that time.
		/// </summary>
		public static double CalculateBoostedProduction(double unitsPerHour, int startTime, int boostStartTime, int boostDuration, double boostFactor, int worldTime)
		{
			int from = Math.Max(startTime, boostStartTime);
			int to = Math.Min(worldTime, boostStartTime + boostDuration);
			return to <= from ? 0 : CalculateRegularProduction(unitsPerHour * (boostFactor - 1), from, to);
		}

		public static double CalculateProduction(double unitsPerHour, int startTime, int boostStartTime, int boostDuration, double boostFactor, int worldTime)
		{
			return CalculateRegularProduction(unitsPerHour, startTime, worldTime)
				+ CalculateBoostedProduction(unitsPerHour, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
		}

		/// <summary>
		/// Stores the whole units produced since the last production, up to the storage of the
		/// level; returns how many. Part of a unit is kept for later unless the storage filled up.
		/// </summary>
		public int ProduceResources(string id)
		{
			return Produce(id, false);
		}

		/// <summary>
		/// As ProduceResources, for a resource whose storage also holds what the player has of it.
		/// </summary>
		public int ProduceCombinedResources(string id)
		{
			return Produce(id, true);
		}

		/// <summary>
		/// Gives the player what the building stored and starts its production again from now.
		/// </summary>
		public int CollectResources(string id)
		{
			Begin();
			Building building = Find(id);
			if (Failed(building == null ? ErrorCodes.BuildingsInvalidInstanceId : ErrorCodes.BuildingsNone))
			{
				return 0;
			}
			int amount = building.Data.storedResources;
			if (amount > 0)
			{
				resources.Store(building.GetResourceProduced(building.Level), amount);
			}
			building.Data.storedResources = 0;
			building.Data.lastProductionTime = _time;
			return amount;
		}

		/// <summary>
		/// Multiplies the production by the template's boost_factor for boost_duration seconds, for
		/// the boost_cost of its level in the premium resource.
		/// </summary>
		public bool Boost(string id, object charge = null)
		{
			Begin();
			Building building = Find(id);
			if (Failed(building == null ? ErrorCodes.BuildingsInvalidInstanceId
					: building.Level < 0 || building.IsBoosted ? ErrorCodes.BuildingStateInvalid : ErrorCodes.BuildingsNone)
				|| IsCharged(charge) && Failed(PayPremium(building.GetBoostCost(building.Level))))
			{
				return false;
			}
			building.Data.bIsBoosted = 1;
			building.Data.boostStartTime = _time;
			return true;
		}

		public int CalculateRemainingBoostTime(string id)
		{
			Building building = Find(id);
			return building == null || !building.IsBoosted ? 0 : Math.Max(0, building.BoostStartTime + building.BoostDuration - _time);
		}

		/// <summary>
		/// Ends a boost whose time is over, once its production is stored.
		/// </summary>
		public void UpdateBoostState(string id)
		{
			Building building = Find(id);
			if (building != null && building.IsBoosted && CalculateRemainingBoostTime(id) == 0)
			{
				ProduceResources(id);
				building.Data.bIsBoosted = 0;
			}
		}

		private int Produce(string id, bool combined)
		{
			Begin();
			Building building = Find(id);
			if (Failed(building == null ? ErrorCodes.BuildingsInvalidInstanceId : ErrorCodes.BuildingsNone))
			{
				return 0;
			}
			string resource = building.Level < 0 ? ResourcesWarehouse.NONE : building.GetResourceProduced(building.Level);
			int unitsPerHour = building.Level < 0 ? 0 : building.GetResourceProduction(building.Level);
			if (Failed(IsNone(resource) || unitsPerHour <= 0 ? ErrorCodes.BuildingsNoProduction : ErrorCodes.BuildingsNone))
			{
				return 0;
			}
			BuildingDynamicModel model = building.Data;
			int room = building.GetResourceStorage(building.Level) - model.storedResources - (combined ? resources.Get(resource) : 0);
			if (room <= 0)
			{
				return 0;
			}
			double produced = building.IsBoosted
				? CalculateProduction(unitsPerHour, model.lastProductionTime, model.boostStartTime, building.BoostDuration, building.BoostFactor, _time)
				: CalculateRegularProduction(unitsPerHour, model.lastProductionTime, _time);
			int units = (int)Math.Floor(produced);
			if (units >= room)
			{
				units = room;
				model.lastProductionTime = _time;
			}
			else
			{
				model.lastProductionTime = _time - (int)Math.Round((produced - units) * SECONDS_PER_HOUR / unitsPerHour);
			}
			model.storedResources += units;
			return units;
		}

		#endregion

		#region Rules

		private void Begin()
		{
			lastOperation.errorCode = ErrorCodes.BuildingsNone;
			lastOperation.xp = 0;
		}

		private bool Failed(int errorCode)
		{
			lastOperation.errorCode = errorCode;
			return errorCode != ErrorCodes.BuildingsNone;
		}

		private static bool IsCharged(object charge)
		{
			return !(charge is bool) || (bool)charge;
		}

		private static bool IsNone(string resource)
		{
			return string.IsNullOrEmpty(resource) || resource == ResourcesWarehouse.NONE;
		}

		private Building Find(string id)
		{
			data.BuildingDynamicModel building = GetData(id);
			return building == null ? null : new Building(GetTemplate(building.templateId), building);
		}

		private int MainBuildingLevel()
		{
			if (main_building_id == null)
			{
				return 0;
			}
			BuildingDynamicModel main = _data.Values.FirstOrDefault(building => building.templateId == main_building_id);
			return main == null ? -1 : main.level;
		}

		private int CheckCreate(string id, string templateId)
		{
			BuildingStaticModel template = GetTemplate(templateId);
			if (string.IsNullOrEmpty(id) || char.IsDigit(id[0]))
			{
				return ErrorCodes.BuildingsInvalidId;
			}
			if (_data.ContainsKey(id))
			{
				return ErrorCodes.BuildingUsedId;
			}
			if (template == null)
			{
				return ErrorCodes.BuildingsInvalidTemplateId;
			}
			Building building = new Building(template, new data.BuildingDynamicModel { templateId = templateId, level = -1 });
			int error = CheckMainBuilding(building, 0);
			if (error != ErrorCodes.BuildingsNone)
			{
				return error;
			}
			int count = _data.Values.Count(building => building.templateId == templateId);
			return count >= building.GetMaxPerMainBuildingLevel(Math.Max(0, MainBuildingLevel())) ? ErrorCodes.BuildingsMaxQuantityReached : ErrorCodes.BuildingsNone;
		}

		private int CheckUpgrade(Building building)
		{
			if (building == null)
			{
				return ErrorCodes.BuildingsInvalidInstanceId;
			}
			if (building.IsBuilding)
			{
				return ErrorCodes.BuildingStateInvalid;
			}
			if (building.Level + 1 > building.MaxLevel)
			{
				return ErrorCodes.BuildingsMaxLevelReached;
			}
			return CheckMainBuilding(building, building.Level + 1);
		}

		private int CheckMainBuilding(Building building, int level)
		{
			if (building.TemplateId == main_building_id)
			{
				return ErrorCodes.BuildingsNone;
			}
			int mainLevel = MainBuildingLevel();
			if (mainLevel < 0)
			{
				return ErrorCodes.BuildingsMainBuildingMissing;
			}
			return building.GetMainBuildingRequirement(level) > mainLevel ? ErrorCodes.BuildingsInvalidMainBuildingLevel : ErrorCodes.BuildingsNone;
		}

		private static int CheckBuilding(Building building)
		{
			return building == null ? ErrorCodes.BuildingsInvalidInstanceId
				: building.IsBuilding ? ErrorCodes.BuildingsNone : ErrorCodes.BuildingStateInvalid;
		}

		private int CheckWorker(Building building)
		{
			return IsNone(building.WorkerRequired) || resources.Get(building.WorkerRequired) > 0 ? ErrorCodes.BuildingsNone : ErrorCodes.BuildingsWorkerNotAvailable;
		}

		private int CheckCost(Building building, int level)
		{
			for (int i = 0; i < 2; i++)
			{
				string resource = building.GetBuildResource(level, i);
				if (!IsNone(resource) && resources.Get(resource) < building.GetBuildCost(level, i))
				{
					return ErrorCodes.BuildingsNoResources;
				}
			}
			return ErrorCodes.BuildingsNone;
		}

		// sign -1 pays the build costs of level, 1 gives them back
		private void Pay(Building building, int level, int sign)
		{
			for (int i = 0; i < 2; i++)
			{
				string resource = building.GetBuildResource(level, i);
				if (!IsNone(resource))
				{
					resources.Store(resource, sign * building.GetBuildCost(level, i));
				}
			}
		}

		private int PayPremium(int amount)
		{
			if (resources.GetPremium() < amount)
			{
				return ErrorCodes.BuildingsNoResources;
			}
			resources.Spend(resources.GetPremiumId(), amount);
			return ErrorCodes.BuildingsNone;
		}

		private void StartBuild(Building building)
		{
			if (!IsNone(building.WorkerRequired))
			{
				resources.Spend(building.WorkerRequired, 1);
			}
			building.Data.bIsBuilding = 1;
			building.Data.startBuildTime = _time;
			if (building.GetBuildDuration(building.Level + 1) <= 0)
			{
				FinishLevel(building, true);
			}
		}

		private void ReturnWorker(Building building)
		{
			if (!IsNone(building.WorkerRequired))
			{
				resources.Store(building.WorkerRequired, 1);
			}
		}

		// the building gets its next level; a build that held a worker gives it back
		private void FinishLevel(Building building, bool heldWorker)
		{
			if (heldWorker)
			{
				ReturnWorker(building);
			}
			building.Data.level++;
			building.Data.bIsBuilding = 0;
			building.Data.lastProductionTime = _time;
			lastOperation.xp = building.GetExperienceReward(building.Level);
		}

		private int CalculateRemainingTime(Building building)
		{
			return building.IsBuilding ? Math.Max(0, building.StartBuildTime + building.GetBuildDuration(building.Level + 1) - _time) : 0;
		}

		// the build time and the build costs of level, in premium
		private int CalculateInstantCost(Building building, int level)
		{
			long cost = resources.CalculateConversionToPremium(TIME, building.GetBuildDuration(level));
			for (int i = 0; i < 2; i++)
			{
				string resource = building.GetBuildResource(level, i);
				cost += IsNone(resource) ? 0 : resources.CalculateConversionToPremium(resource, building.GetBuildCost(level, i));
			}
			return (int)Math.Min(cost, int.MaxValue);
		}

		#endregion
	}
}
