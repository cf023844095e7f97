/*
 * A task that asks the market system to refresh decorations. It completes only when that call
 * invokes its callback, so the task chain waits for it.
 */
using Zaltanix.IdleMarket.Genders;
using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskLoadDecorations : Task
	{
		[Inject] private MarketSystem _marketSystem;

		protected override void DoStart()
		{
			_marketSystem.RefreshDecorations(OnSceneLoaded);
		}

		private void OnSceneLoaded()
		{
			Complete();
		}
	}
}
