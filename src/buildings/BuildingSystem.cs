using System;
using System.Collections.Generic;
using UniRx;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.controllers;
using zaltanix.resources;
using Zaltanix.Kernel;
using Zenject;

namespace zaltanix.buildings
{
	/// <summary>
	/// The player's buildings, run by the BuildingsController on the templates and resources of the
	/// static data, the buildings of the player's dynamic data (read by the first Init), the amounts
	/// the player holds and the server time. Each operation answers the controller's error code
	/// (ErrorCodes.BuildingsNone when it went through); creating (instantly too), cancelling,
	/// collecting and boosting are sent to the server too, and a call that fails raises
	/// SyncErrorEvent.
	/// </summary>
	public class BuildingSystem
	{
		[Inject] private BuildingsController _buildingsController;

		[Inject] private IGameStaticModel _gameStaticModel;

		[Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;

		[Inject(Id = "localplayer")] private UserModel _player;

		[Inject] private ServerTimeController _serverTime;

		[Inject] private CallFactory _callFactory;

		[Inject] private IMessageBusGlobalSubscriber _dispatcher;

		public List<Building> buildings = new List<Building>();

		private bool _loaded;

		public void Init()
		{
			_buildingsController.Init(_gameStaticModel.GetSerializedBuildingData());
			_buildingsController.resources = new ResourcesWarehouse();
			_buildingsController.resources.Init(_gameStaticModel.GetSerializedResourceData());
			UpdateTime();
			if (!_loaded)
			{
				_loaded = true;
				foreach (string id in _gameDynamicModel.Buildings)
				{
					buildings.Add(new Building(null, _buildingsController.SetData(_gameDynamicModel.GetBuilding(id))));
				}
			}
			foreach (Building building in buildings)
			{
				building.Init(_buildingsController.GetTemplate(building.Data.templateId), building.Data);
			}
		}

		public void UpdateTime()
		{
			_buildingsController.UpdateTime(_serverTime.GetServerTimestamp());
		}

		public string GetNewBuildingId(string templateId)
		{
			int number = 1;
			while (_buildingsController.GetData(templateId + "_" + number) != null)
			{
				number++;
			}
			return templateId + "_" + number;
		}

		public int Create(string id, string templateId)
		{
			int error = Run(() => _buildingsController.Create(id, templateId));
			if (error == ErrorCodes.BuildingsNone)
			{
				Add(id);
				Send<CallCreate>(id, call => call.StaticId = templateId);
			}
			return error;
		}

		public int CreateInstantly(string id, string templateId)
		{
			int error = Run(() => _buildingsController.CreateInstantly(id, templateId));
			if (error == ErrorCodes.BuildingsNone)
			{
				Add(id);
				Send<CallCreate>(id, call => call.StaticId = templateId);
			}
			return error;
		}

		public int Build(string id, int level)
		{
			return Run(() => _buildingsController.Build(id, level));
		}

		public int BuildInstantly(string id, int level)
		{
			return Run(() => _buildingsController.BuildInstantly(id, level));
		}

		public bool CheckBuildCompletion(string id)
		{
			return _buildingsController.CheckBuildCompletion(id);
		}

		public int FinishBuild(string id)
		{
			return Run(() => _buildingsController.FinishBuild(id));
		}

		public int FinishBuildInstantly(string id)
		{
			return Run(() => _buildingsController.FinishBuildInstantly(id));
		}

		public int CancelBuild(string id)
		{
			int error = Run(() => _buildingsController.CancelBuild(id));
			if (error == ErrorCodes.BuildingsNone)
			{
				if (_buildingsController.GetData(id) == null)
				{
					buildings.RemoveAll(building => building.Id == id);
				}
				Send<CallCancelLevelUp>(id);
			}
			return error;
		}

		public int CalculateBuildRemainingTime(string id, int level)
		{
			return _buildingsController.CalculateBuildRemainingTime(id, level);
		}

		/// <summary>
		/// Stores what the building produced and gives it all to the player; answers the amount.
		/// </summary>
		public int CollectResources(string id)
		{
			int amount = 0;
			int error = Run(() =>
			{
				_buildingsController.ProduceResources(id);
				amount = _buildingsController.CollectResources(id);
				return true;
			});
			if (error == ErrorCodes.BuildingsNone)
			{
				Send<CallCollect>(id);
			}
			return amount;
		}

		public int BoostProduction(string id)
		{
			int error = Run(() => _buildingsController.Boost(id));
			if (error == ErrorCodes.BuildingsNone)
			{
				Send<CallBoost>(id);
			}
			return error;
		}

		public int CalculateRemainingBoostTime(string id)
		{
			return _buildingsController.CalculateRemainingBoostTime(id);
		}

		public void UpdateBoostState(string id)
		{
			_buildingsController.UpdateBoostState(id);
		}

		/// <summary>
		/// The premium that buys amount of the resource.
		/// </summary>
		public int GetPremiumForResource(string resourceId, int amount)
		{
			if (_buildingsController.resources == null)
			{
				Init();
			}
			return _buildingsController.resources.CalculateConversionToPremium(resourceId, amount);
		}

		/// <summary>
		/// Gives the controller's resources the amounts the player holds, once Init has made them.
		/// </summary>
		public void UpdateResources()
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			if (resources == null)
			{
				return;
			}
			foreach (string resourceId in _gameStaticModel.Resources)
			{
				ReactiveProperty<int> amount;
				resources.Set(resourceId, _player.resources.TryGetValue(resourceId, out amount) ? amount.Value : 0);
			}
		}

		private void Add(string id)
		{
			BuildingDynamicModel data = _buildingsController.GetData(id);
			buildings.Add(new Building(_buildingsController.GetTemplate(data.templateId), data));
		}

		// runs an operation at the server time on the amounts the player holds, and gives the player the amounts it leaves
		private int Run(Func<bool> operation)
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			UpdateTime();
			UpdateResources();
			operation();
			foreach (string resourceId in _gameStaticModel.Resources)
			{
				if (_player.resources.ContainsKey(resourceId))
				{
					_player.resources[resourceId].Value = resources.Get(resourceId);
				}
				else
				{
					_player.resources[resourceId] = new ReactiveProperty<int>(resources.Get(resourceId));
				}
			}
			return _buildingsController.lastOperation.errorCode;
		}

		private void Send<T>(string id, Action<T> setUp = null) where T : CallBuildingsBase
		{
			T call = _callFactory.Create<T>();
			call.Id = id;
			call.Time = _serverTime.GetServerTimestamp();
			setUp?.Invoke(call);
			call.Call(null, failed => _dispatcher.Notify(new SyncErrorEvent()));
		}
	}
}
