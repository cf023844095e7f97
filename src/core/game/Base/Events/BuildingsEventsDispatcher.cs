using System.Linq;
using zaltanix.buildings;
using zaltanix.kernel;
using Zaltanix.Kernel;
using Zenject;

namespace Zaltanix.Core.Game.Base.Events
{
	/// <summary>
	/// Gives the player's buildings the events of their clock: on each login (BuildingSystem.Init
	/// reads the static data and the player's buildings), and each frame it gives the controller the
	/// player's amounts, finishes the builds whose time is over and ends the boosts whose time is
	/// over, as the city building menu does while it is open.
	/// </summary>
	public class BuildingsEventsDispatcher : IInitializable, ITickable
	{
		[Inject] private BuildingSystem _buildingSystem;

		[Inject] private IMessageBusGlobalSubscriber _messageBus;

		public void Initialize()
		{
			_messageBus.Subscribe<LoginOkEvent>(loginOk => _buildingSystem.Init());
		}

		public void Tick()
		{
			_buildingSystem.UpdateTime();
			_buildingSystem.UpdateResources();
			foreach (Building building in _buildingSystem.buildings.ToList())
			{
				if (building.IsBuilding && _buildingSystem.CheckBuildCompletion(building.Id))
				{
					_buildingSystem.FinishBuild(building.Id);
				}
				else if (building.IsBoosted)
				{
					_buildingSystem.UpdateBoostState(building.Id);
				}
			}
		}
	}
}
