/*
 * A task that runs Zenject injection on the static model's configuration object, filling its
 * injected members, then completes.
 */
using Zaltanix.IdleMarket.Model;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskInjectStaticModels : Task
	{
		[Inject] private MarketGameStaticModel _gameStaticModel;
		[Inject] private DiContainer _container;

		protected override void DoStart()
		{
			_container.Inject(_gameStaticModel.GetConfiguration());
			Complete();
		}
	}
}
