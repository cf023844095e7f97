/*
 * Startup task that brings in the player's save before completing. With no recorded save time it
 * only ensures a start save exists locally; otherwise it loads, and on failure without a local
 * save falls back to the server.
 */
using Zenject;
using zaltanix;
using zaltanix.taskmanager;
using UnityEngine;
using zaltanix.corebase.user;
using zaltanix.kernel;
using Zaltanix.Messaging;
using Zaltanix.Kernel;

namespace Zaltanix.IdleMarket.Saves
{
	public class TaskLoadSave : Task
	{
		[Inject] private SaveSystem _saveSystem;
		[Inject(Id = "localplayer")] private UserModel _userModel;
		[Inject] private IMessageBusGlobalSubscriber _messageBus;
		
		protected override void DoStart()
		{
			if (_userModel.data_save_time <= 0)
			{
				if (!_saveSystem.IsLocalSaveAvailable())
					CreateStartSave();
				Complete();
				return;
			}

			_saveSystem.Load(
				saveModel =>
				{
					this.Complete();
				}
				,
				error =>
				{
					if (!_saveSystem.IsLocalSaveAvailable())
					{
						// A "JSON" error starts over with a fresh save instead of asking the
						// server.
						if (error == "JSON")
						{
							CreateStartSave();
							this.Complete();
							return;
						}

						_saveSystem.ServerLoad(
							serverSaveModel =>
							{
								this.Complete();
							},
							errorCode =>
							{
								if (errorCode == ErrorCodes.ErrorDownloadingGameData)
								{
									CreateStartSave();
									this.Complete();
									return;
								}

								// Other server errors are logged and published as a load-origin
								// LoginErrorEvent; this path does not call Complete.
								var loginErrorEvent = new LoginErrorEvent(LoginErrorEvent.Origin.LOAD, errorCode);
								Debug.LogError("errorCode: " + loginErrorEvent.errorCode + ", userId: " + _userModel.Id);
								_messageBus.Notify(loginErrorEvent);
							}
						);
					}
					else
					{
						this.Complete();
					}
				}
			);
		}

		private void CreateStartSave()
		{
		}
	}
}
