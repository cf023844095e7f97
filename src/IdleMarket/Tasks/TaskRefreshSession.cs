/*
 * A task that shows a waiting popup and sends a session refresh call to the server. On success or
 * failure alike, it hides the popup, logs the outcome and completes, so a failed refresh never
 * stalls the task chain.
 */
using zaltanix.coreserver.calls;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.Ads;
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.UI;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskRefreshSession : Task
	{
		[Inject] private CallFactory _callFactory;

		protected override void DoStart()
		{
			UISystem uiSystem = GameObject.FindObjectOfType<UISystem>();
			uiSystem.Popups.ShowWaitingServerResponsePopup();

			CallRefreshSession callRefreshSession = _callFactory.Create<CallRefreshSession>();
			callRefreshSession.Call(reply => {
					uiSystem.Popups.HideCurrentPopup();
					Debug.Log("Sessions refreshed correctly.");
					Complete();
				},
				reply => {
					uiSystem.Popups.HideCurrentPopup();
					Debug.LogError("Failed to refresh session.");
					Complete();
				}
			);
		}

	}
}
