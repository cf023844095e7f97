/*
 * Spawns a car through the tutorial system and stores its visual object in an FSM variable, so
 * later states can point at or follow it. The state then ends immediately.
 */
using Zaltanix.IdleMarket.Cars;
using HutongGames.PlayMaker;
using BehaviorDesigner.Runtime.Tasks;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class SpawnCar : TutorialAction
    {
		[BehaviorDesigner.Runtime.Tasks.Tooltip("Car spawned in this action. Associate this with a variable in the FSM.")]
		public FsmGameObject SpawnedCar;

        public override void OnEnter()
        {
			CarController carController = TutorialSystem.SpawnCar();
			SpawnedCar.Value = carController.View.VisualObject;
			Finish();
        }
    }
}
