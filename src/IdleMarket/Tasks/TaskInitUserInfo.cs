/*
 * A task that asks its serialized splash screen to refresh user info, then completes immediately.
 */
using zaltanix.game.ui;
using zaltanix.taskmanager;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskInitUserInfo : Task
	{
		[SerializeField] private SplashScreen _splashScreen;

		protected override void DoStart()
		{
			_splashScreen.RefreshUserInfo();
			Complete();
		}
	}
}
