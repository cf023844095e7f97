/*
 * Runs the local player's chest actions (start opening, open instantly, finish opening, finish
 * free, finish early) against the server. Each public action first looks up the chest, checks its
 * state, timing and premium balance where needed, and reports any failed check through the error
 * callback with an error code. Only then does it send a server call stamped with the current
 * server timestamp. When a finishing or instant call succeeds, the chest is removed from the
 * player model and the warehouse before the success callback receives the prizes. Any server
 * failure is reported as ResultCallError.
 */
using System;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chests;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.resources;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.chests
{
	public class ChestSystem
	{
		public delegate void OnChestStartOpenSuccess();

		/// <summary>
		/// Receives the prizes array read from the completed server call.
		/// </summary>
		public delegate void OnChestSuccess(GachaPrizesModel[] prizes);

		public delegate void OnChestError(int errorCode);

		/// <summary>
		/// Holds the free-chest and player-chest lists that GetChest reads and RemoveChest updates.
		/// </summary>
		[Inject(Id = "localplayer")]
		private IGameDynamicModel _gameDynamicModel;

		[Inject]
		private ServerTimeController _serverTime;

		[Inject]
		private BuildingsController _buildingsController;

		[Inject]
		private CallFactory _callFactory;

		[Inject]
		private IWarehouse<ChestModel> _chestWarehouse;

		public void StartOpen(string chestId, OnChestStartOpenSuccess successCallback, OnChestError errorCallback)
		{
			// The free flag is discarded because starting an opening never removes the chest.
			ChestDynamicModel chest = GetChest(chestId, out _);
			if (chest == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}
			// Only an idle chest may start opening; a second StartOpen on the same chest fails
			// here without a server call.
			if (chest.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			int serverTimestamp = _serverTime.GetServerTimestamp();
			CallStartOpen obj = _callFactory.Create<CallStartOpen>();
			obj.Id = chestId;
			obj.Time = serverTimestamp;
			// Success only invokes the callback; no local model is changed here.
			obj.Call(delegate
			{
				OnChestStartOpenSuccess onChestStartOpenSuccess = successCallback;
				if (onChestStartOpenSuccess != null)
				{
					onChestStartOpenSuccess();
				}
			}, delegate
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		public void OpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
			ChestDynamicModel chest = GetChest(chestId, out isFreeChest);
			if (chest == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}
			if (chest.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			// The premium balance must cover the price from GetOpenInstantlyPriceQuantity, or no
			// call is sent.
			if (!ValidateResources(chest))
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}
			int serverTimestamp = _serverTime.GetServerTimestamp();
			CallOpenInstantly obj = _callFactory.Create<CallOpenInstantly>();
			obj.Id = chestId;
			obj.Time = serverTimestamp;
			obj.Call(delegate(CallBase callObject)
			{
				// The chest is removed before the callback runs, so code reacting to the prizes
				// already sees it gone.
				RemoveChest(chestId, chestInventoryIndex, isFreeChest);
				CallOpenInstantly openInstantCall = (CallOpenInstantly)callObject;
				OnChestSuccess onChestSuccess = successCallback;
				if (onChestSuccess != null)
				{
					onChestSuccess(openInstantCall.prizes);
				}
			}, delegate
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		public void FinishOpen(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
			ChestDynamicModel chest = GetChest(chestId, out isFreeChest);
			if (chest == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}
			// Finishing requires an opening already started by StartOpen.
			if (!chest.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			// The timer must have run out: with finishOpenTime 12:00:00 and server time 11:59:59
			// this fails with ChestsInvalidTime, and at 12:00:00 it passes.
			if (_serverTime.GetServerTime() < chest.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}
			int serverTimestamp = _serverTime.GetServerTimestamp();
			CallFinishOpen obj = _callFactory.Create<CallFinishOpen>();
			obj.Id = chestId;
			obj.Time = serverTimestamp;
			obj.Call(delegate(CallBase callObject)
			{
				RemoveChest(chestId, chestInventoryIndex, isFreeChest);
				CallFinishOpen finishOpenCall = (CallFinishOpen)callObject;
				OnChestSuccess onChestSuccess = successCallback;
				if (onChestSuccess != null)
				{
					onChestSuccess(finishOpenCall.prizes);
				}
			}, delegate
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		/// <summary>
		/// Makes the same checks as FinishOpen, but it has no inventory index parameter.
		/// </summary>
		public void FinishOpenFree(string chestId, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
			ChestDynamicModel chest = GetChest(chestId, out isFreeChest);
			if (chest == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}
			if (!chest.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			if (_serverTime.GetServerTime() < chest.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}
			int serverTimestamp = _serverTime.GetServerTimestamp();
			CallFinishOpenFree obj = _callFactory.Create<CallFinishOpenFree>();
			obj.Id = chestId;
			obj.Time = serverTimestamp;
			obj.Call(delegate(CallBase callObject)
			{
				// chestId is passed both as the warehouse key and as the index given to the model
				// removal.
				RemoveChest(chestId, chestId, isFreeChest);
				CallFinishOpenFree finishOpenCall = (CallFinishOpenFree)callObject;
				OnChestSuccess onChestSuccess = successCallback;
				if (onChestSuccess != null)
				{
					onChestSuccess(finishOpenCall.prizes);
				}
			}, delegate
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		public void FinishOpenInstantly(string chestId, string chestInventoryIndex, OnChestSuccess successCallback, OnChestError errorCallback)
		{
			bool isFreeChest;
			ChestDynamicModel chest = GetChest(chestId, out isFreeChest);
			if (chest == null)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidInstanceId, errorCallback);
				return;
			}
			if (!chest.isOpening)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidState, errorCallback);
				return;
			}
			DateTime serverTime = _serverTime.GetServerTime();
			// Early finishing is only allowed while the timer runs, startOpenTime <= now <
			// finishOpenTime. With start 10:00 and finish 10:30, the time 10:30 is rejected here
			// and belongs to FinishOpen.
			if (serverTime < chest.startOpenTime || serverTime >= chest.finishOpenTime)
			{
				CallChestErrorCallback(ErrorCodes.ChestsInvalidTime, errorCallback);
				return;
			}
			if (!ValidateResources(chest))
			{
				CallChestErrorCallback(ErrorCodes.ChestsNotEnoughResources, errorCallback);
				return;
			}
			int serverTimestamp = _serverTime.GetServerTimestamp();
			CallFinishOpenInstantly obj = _callFactory.Create<CallFinishOpenInstantly>();
			obj.Id = chestId;
			obj.Time = serverTimestamp;
			obj.Call(delegate(CallBase callObject)
			{
				RemoveChest(chestId, chestInventoryIndex, isFreeChest);
				CallFinishOpenInstantly instantFinishCall = (CallFinishOpenInstantly)callObject;
				OnChestSuccess onChestSuccess = successCallback;
				if (onChestSuccess != null)
				{
					onChestSuccess(instantFinishCall.prizes);
				}
			}, delegate
			{
				CallChestErrorCallback(ErrorCodes.ResultCallError, errorCallback);
			});
		}

		public TimeSpan GetOpenTimeLeft(ChestDynamicModel chestModel)
		{
			DateTime serverTime = _serverTime.GetServerTime();
			// Goes negative once the finish time has passed.
			return chestModel.finishOpenTime - serverTime;
		}

		public TimeSpan GetOpenTimeLeft(ChestModel chestModel)
		{
			// A chest that is not opening reports its full template duration of time_to_open
			// seconds, for example 3600 becoming one hour. An opening chest reports what remains
			// of its running timer.
			return (!chestModel.data.isOpening) ? new TimeSpan(0, 0, chestModel.template.time_to_open) : GetOpenTimeLeft(chestModel.data);
		}

		public int GetOpenInstantlyPriceQuantity(ChestDynamicModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);
			return GetOpenInstantlyPriceQuantity(timeLeft);
		}

		public int GetOpenInstantlyPriceQuantity(ChestModel chestModel, out TimeSpan timeLeft)
		{
			timeLeft = GetOpenTimeLeft(chestModel);
			return GetOpenInstantlyPriceQuantity(timeLeft);
		}

		private int GetOpenInstantlyPriceQuantity(TimeSpan timeLeft)
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			// Partial seconds are floored before conversion, so 90.8 s prices as 90. A negative
			// span floors further away from zero, so -0.5 s becomes -1.
			int seconds = (int)Math.Floor(timeLeft.TotalSeconds);
			// The resources warehouse converts the seconds under the "time" resource id into a
			// premium amount.
			return resources.CalculateConversionToPremium("time", seconds);
		}

		public string GetOpenInstantlyPriceResource()
		{
			return _buildingsController.resources.GetPremiumId();
		}

		private bool ValidateResources(ChestDynamicModel chestModel)
		{
			ResourcesWarehouse resources = _buildingsController.resources;
			int premium = resources.GetPremium();
			TimeSpan timeLeft;
			int openInstantlyPriceQuantity = GetOpenInstantlyPriceQuantity(chestModel, out timeLeft);
			// A balance exactly equal to the price passes.
			if (premium < openInstantlyPriceQuantity)
			{
				return false;
			}
			return true;
		}

		private void CallChestErrorCallback(int errorCode, OnChestError errorCallback)
		{
			// A null callback is skipped, so callers may omit error handling.
			OnChestError onChestError = errorCallback;
			if (onChestError != null)
			{
				onChestError(errorCode);
			}
		}

		/// <summary>
		/// Free chests are checked first, so an id present in both places resolves to the free
		/// chest. If neither holds it, the method returns null with isFreeChest false.
		/// </summary>
		private ChestDynamicModel GetChest(string chestId, out bool isFreeChest)
		{
			ChestDynamicModel chestDynamicModel = _gameDynamicModel.GetFreeChest(chestId);
			if (chestDynamicModel != null)
			{
				isFreeChest = true;
				return chestDynamicModel;
			}
			isFreeChest = false;
			ChestModel chestModel = _chestWarehouse.Find(chestId);
			if (chestModel != null)
			{
				chestDynamicModel = chestModel.data;
			}
			return chestDynamicModel;
		}

		private void RemoveChest(string chestId, string chestInventoryIndex, bool isFreeChest)
		{
			// The free flag from GetChest decides which player list drops the entry. The warehouse
			// is unregistered by chestId in either case.
			if (isFreeChest)
			{
				_gameDynamicModel.RemoveFreeChest(chestInventoryIndex);
			}
			else
			{
				_gameDynamicModel.RemovePlayerChest(chestInventoryIndex);
			}
			_chestWarehouse.Unregister(chestId);
		}
	}
}
