/*
 * A task that raises the stored REACH_EVOLUTION statistic to the market's current evolution when
 * the stored value is lower, then completes immediately.
 */
using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskCheckStatistics : Task
	{
		[Inject] private MarketSystem _marketSystem;

		protected override void DoStart()
		{
			var evo = _marketSystem.GetModel().evolution;
			if(_marketSystem.GetStatistic("REACH_EVOLUTION", -1d) < evo){
				_marketSystem.SetStatistic("REACH_EVOLUTION", evo);
			}
			Complete();
		}
	}
}
