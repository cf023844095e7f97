/*
 * A task that shows the main menu with a 0 argument and completes only when the menu reports it is
 * shown.
 */
using zaltanix.taskmanager;
using Zaltanix.IdleMarket.UI;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskShowMainMenu : Task
	{
		[Inject] private UISystem _uiSystem;

		protected override void DoStart()
		{
			_uiSystem.ShowMainMenu(0, OnMainMenuShown);
		}

		private void OnMainMenuShown()
		{
			Complete();
		}
	}
}
