using System.Linq;
using zaltanix.buildings;
using Zenject;

namespace Zaltanix.Core.Game.Base.Events
{
	/// <summary>
	/// Gives the player's buildings the events of their clock: from its start (BuildingSystem.Init
	/// reads the player's buildings) each frame it finishes the builds whose time is over and ends
	/// the boosts whose time is over, as the city building menu does while it is open.
	/// </summary>
	public class BuildingsEventsDispatcher : IInitializable, ITickable
	{
		[Inject] private BuildingSystem _buildingSystem;

		public void Initialize()
		{
			_buildingSystem.Init();
		}

		public void Tick()
		{
			_buildingSystem.UpdateTime();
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
