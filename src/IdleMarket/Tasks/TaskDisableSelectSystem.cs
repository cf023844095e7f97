/*
 * A task that kills every running DOTween tween, disables the selection system, and completes
 * within the same call.
 */
using Zaltanix.IdleMarket.Selection;
using zaltanix.taskmanager;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskDisableSelectSystem : Task
	{
		[Inject] private SelectSystem _selectSystem;
		
		protected override void DoStart()
		{
			DOTween.KillAll();
			_selectSystem.Disable();
			Complete();
		}
	}
}
